using UnityEngine;
using EVROVIA.Six;
public class AutoDestroyParticle : MonoBehaviour
{

	// Use this for initialization
	private void Start()
	{
		// Hands the effect back to its pool two seconds after Start.
		Invoke("DestroyParticle", 2);
	}

	private void DestroyParticle()
	{
        gameObject.Recycle();
	}
}
