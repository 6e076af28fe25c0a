/*
 * Plays a fall sound for Player contacts or a wood sound for Cell contacts when the relative speed
 * is above 1.5. Every contact starts a 0.1-second cooldown, even one too slow to make a sound.
 */
using UnityEngine;
using EVROVIA.Six;
public class CollisionController : MonoBehaviour
{
	float timer;

	float cooldownTime = 0.1f;

	float velocityThreshold = 1.5f;

	float hitExplosionThreshold = 0.1f;

	bool collisionEnabled = true;

	private void OnCollisionEnter2D(Collision2D col)
	{
		float magnitude = col.relativeVelocity.magnitude;

		if (collisionEnabled)
		{
            if (magnitude > velocityThreshold)
            {

                if (col.gameObject.CompareTag("Player"))
                {
                    SoundManager.instance.PlayFallSound();
                }
                else if (col.gameObject.CompareTag("Cell"))
                {
                    SoundManager.instance.PlayWoodFallToWoodSound();
                }
            }
		}


        collisionEnabled = false;
	}

	void Update()
    {
        if (!collisionEnabled)
		{
			timer += Time.deltaTime;
			if (timer >= cooldownTime)
			{
				timer = 0;
				collisionEnabled = true;
			}
		}
    }
}

[System.Serializable]
public class Point
{
	public int x;
    public int y;
}
