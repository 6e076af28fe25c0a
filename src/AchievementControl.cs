/*
 * Shows a number on a text mesh. When a collider tagged Player enters its trigger, it hands the
 * Star object to the game controller and hides its line renderer.
 */
using UnityEngine;

public class AchievementControl : MonoBehaviour
{
    public LineRenderer line;
    public TextMesh Text;
    public GameObject Star;

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            TakeStar();
        }
    }
    public void Init(int number)
    {
        Text.text = number.ToString();
    }

    void TakeStar()
    {
        Singleton<GameController>.Instance.TakeStar(Star);
        line.enabled = false;
    }
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
