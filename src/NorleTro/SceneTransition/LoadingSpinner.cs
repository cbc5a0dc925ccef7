/*
 * Eases the object toward 180 degrees around Z by the fraction speed each frame. Within 1 degree,
 * it snaps back to 0 and turns again.
 */
using UnityEngine;

namespace NorleTro.SceneTransition
{
    public class LoadingSpinner : MonoBehaviour
    {
        void Update()
        {
            Quaternion target = Quaternion.AngleAxis(180, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, target, speed);
            if (Quaternion.Angle(transform.rotation, target) < 1)
                transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
        }

        public float speed = .05f;
    }
}
