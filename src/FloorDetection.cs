/*
 * Plays jump and landing effects for the player and handles energy and health pickups. The
 * IsHitEffects flag links the two branches of Update: a jump sets it, and the next grounded,
 * non-jumping frame clears it, so each jump gives one landing effect. If IsHasFire is set, every
 * child particle system plays while the player is airborne and stops on landing. Start must find
 * objects tagged GroundParticle and ImpactSource, and a Controller. The trigger handler removes
 * the touched pickup and either restarts the controller's slider or adds health.
 */
using UnityEngine;
using Invector.CharacterController;

public class FloorDetection : MonoBehaviour {

    [Header("Game Variables")]
    vThirdPersonController PlayerController;
    vMeleeManager PlayerMelee;

    bool IsHitEffects;
    public GameObject GroundParticle;
    public AudioSource CustomeEffectsSource;
    public AudioClip GroundHitImpact;
    public bool IsHasFire;
    public AudioClip JumpSound;
    ParticleSystem[] FireComponents; 
    Controller myController;
	// Use this for initialization
	void Start () {
        PlayerController = GetComponent<vThirdPersonController>();
        PlayerMelee = GetComponent<vMeleeManager>();
        // The effect object is the first child of the tagged object, not the tagged object itself.
        GroundParticle = GameObject.FindGameObjectWithTag("GroundParticle").transform.GetChild(0).gameObject;
        CustomeEffectsSource = GameObject.FindGameObjectWithTag("ImpactSource").GetComponent<AudioSource>();
        myController = FindObjectOfType<Controller>();
    }

	// Update is called once per frame
	void Update () {
        if (CustomeEffectsSource == null)
            return;

		// Landing only counts after a jump has set IsHitEffects, so standing or walking on the
		// ground never plays the impact.
		if (PlayerController.isGrounded && IsHitEffects&&!PlayerController.isJumping) {
            print("Now Hit Effect");
            GroundParticle.transform.position = transform.position;
            GroundParticle.SetActive(true);
            CustomeEffectsSource.PlayOneShot(GroundHitImpact);
            IsHitEffects = false;
            if(IsHasFire)
            {
                EnableDisableFires(false);
            }
            // The particle object is turned off one second later and moved to the player's
            // position on the next landing.
            Invoke("DisableParticle", 1f);
        }
        // Requiring IsHitEffects to be false plays the jump sound once per jump, not once per
        // airborne frame.
        if (PlayerController.isJumping && !IsHitEffects&& !PlayerController.isGrounded)
        {
            print("On Jump");
            CustomeEffectsSource.PlayOneShot(JumpSound);  
            if (IsHasFire) {
                EnableDisableFires(true);
            }
            IsHitEffects = true;
        }

	}
    void EnableDisableFires(bool Active)
    {
        // The child particle systems are fetched again on each call, so any children added later
        // are included.
        FireComponents = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < FireComponents.Length; i++)
        {
            if(Active)
            {
                FireComponents[i].Play();

            }
            else
            {
                FireComponents[i].Stop();

            }
        }
    }
    void DisableParticle()
    {
        GroundParticle.SetActive(false);
    }
    private void OnTriggerEnter(Collider Other)
    {
        if (Other.tag.Equals("Energy")) {
            Other.GetComponent<bl_MiniMapItem>().HideItem();
            Destroy(Other.gameObject);
            Controller controller = FindObjectOfType<Controller>();
            controller.ResetAndStartSlider();
        }

        // A health pickup is used only below 100 health; for example, 90 passes 110 to
        // ChangeHealth.
        if (Other.tag.Equals("Health") && PlayerController.currentHealth<100)
        {
            Other.GetComponent<bl_MiniMapItem>().HideItem();
            Destroy(Other.gameObject);
            PlayerController.ChangeHealth((int)(PlayerController.currentHealth +20));

        }
    }
}
