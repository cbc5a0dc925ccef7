using UnityEngine;

public class PlayerRangeCircle : MonoBehaviour {
    bool IsScale;

    private void OnEnable()
    {
        // Each enable restarts the ring small and growing.
        transform.localScale =new Vector3(0.2681075f, 0.2681075f, 0.2681075f);
        IsScale = true;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (IsScale) {
            Time.timeScale = .5f;
            // Scaled deltaTime at timeScale 0.5 gives half a unit of growth per real second; the first
            // invoke stops it half a scaled second (one real second) later.
            transform.localScale += Vector3.one * Time.deltaTime;
            Invoke("DisableRange", .5f);
        }
	}
    void DisableRange()
    {
        Time.timeScale = 1;
        IsScale = false;
        // Clears the invokes each growing frame queued.
        CancelInvoke();

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy") {
            print("Hits Enemy");
            // Each enemy entering loses 30 health.
            other.GetComponent<Invector.v_AIController>().currentHealth -= 30;
        }
    }
}
