/*
 * Shrinks a pickup toward zero scale once a Player contact turns off its collider, and destroys
 * the object when its x scale drops below 0.01.
 */
using UnityEngine;

public class PickUps : MonoBehaviour {

    [SerializeField]
    private Collider2D collider;
	
	// Update is called once per frame
	void Update () {
        if(!collider.enabled)
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * Time.timeScale * 5);

        if(transform.localScale.x < 0.01f)
        {
            Destroy(gameObject);
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            collider.enabled = false;
        }
    }

}
