// Stand-in for Invector's character controller and AI assets: health, and a jump that lands 0.5 s later.
using UnityEngine;

namespace Invector
{
    public class vPoint : MonoBehaviour
    {
        public Vector3 position => transform.position;
    }

    public class v_AIController : MonoBehaviour
    {
        public float currentHealth = 100;
    }
}

namespace Invector.CharacterController
{
    public class vMeleeManager : MonoBehaviour { }

    public class vThirdPersonController : MonoBehaviour
    {
        public bool isGrounded = true, isJumping;
        public float maxHealth = 100, currentHealth = 100;
        float landingTime;

        public void ChangeHealth(int value) => currentHealth = System.Math.Min(value, maxHealth);

        public void Jump()
        {
            isGrounded = false;
            isJumping = true;
            landingTime = Time.time + 0.5f;
        }

        void Update()
        {
            if (isJumping && Time.time >= landingTime)
            {
                isGrounded = true;
                isJumping = false;
            }
        }
    }
}
