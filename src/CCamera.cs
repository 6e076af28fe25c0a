/*
 * Caches this object's Camera in Awake for subclasses to use.
 */
using UnityEngine;

public class CCamera : MonoBehaviour
{
    protected Camera m_Camera;

    protected virtual void Awake()
    {
        m_Camera = GetComponent<Camera>();
    }
}
