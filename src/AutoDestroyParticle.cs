using UnityEngine;
using EVROVIA.Six;
public class AutoDestroyParticle : MonoBehaviour
{

	// Use this for initialization
	private void OnEnable()
	{
		// Hands the effect back to its pool two seconds after each spawn: OnEnable runs on every
		// activation, Start only on the first.
		Invoke("DestroyParticle", 2);
	}

	private void DestroyParticle()
	{
        gameObject.Recycle();
	}
}
