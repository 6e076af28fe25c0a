/*
 * Clicking the cell posts a ClickShape event that carries its owning shape. On start, the outline
 * object's scale is reset to one.
 */
using UnityEngine;
using EVROVIA.Six;
using DemoObserver;


    public class Cell : MonoBehaviour
    {        
        public Shape shape;
        public GameObject[] InnerColorObjects;
        public GameObject OutlineColorObject;
        // Use this for initialization
        void Start()
        {  OutlineColorObject.transform.localScale = Vector3.one;
        }
        private void OnMouseDown()
        {
            this.PostEvent(EventID.ClickShape, shape);
        }
    }
