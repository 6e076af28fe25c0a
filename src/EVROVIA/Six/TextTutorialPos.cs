using UnityEngine;

namespace EVROVIA.Six
{
    /// <summary>
    /// Tutorial text that follows a shape, placed like the floating point texts.
    /// </summary>
    public class TextTutorialPos : MonoBehaviour
    {
        public Transform Target;
        public bool isFollow;

        void Update()
        {
            if (isFollow && Target != null)
            {
                transform.position = new Vector3(Target.position.x, Target.position.y - Camera.main.transform.position.y, Target.position.z);
            }
        }
    }
}
