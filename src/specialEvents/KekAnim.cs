/*
 * Fires the OpenTheKek animator trigger when the object's collider is clicked.
 */
using UnityEngine;

namespace specialEvents
{
    public class KekAnim : MonoBehaviour
    {
        public Animator kekAnimator;
        
        private void OnMouseDown()
        {
            kekAnimator.SetTrigger("OpenTheKek");
        }
    }
}
