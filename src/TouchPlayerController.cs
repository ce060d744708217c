/*
 * Drives the player ship by touch. While a finger is down, the ship turns toward the touch point
 * and, once within 5 degrees, thrusts toward it, burning fuel and showing the jet. Running out of
 * fuel waits for the ship to slow and then calls Death. A first obstacle contact warns, and a
 * later one crashes. A Finish trigger spins the ship into the finish point and reports Victory.
 * The GameController, LevelUIController, AudioController and SaveLoadController singletons supply
 * state, UI, sound and settings.
 */
using System.Collections;
using UnityEngine;

public class TouchPlayerController : MonoBehaviour
{
    [SerializeField]
    private float maxVelocity;
    [SerializeField]
    private float moveSpeed = 3f;
    [SerializeField]
    private float turnSpeed = 1f;
    [SerializeField]
    private Rigidbody2D body;
    [SerializeField]
    private PolygonCollider2D collider;
    [SerializeField]
    private Animator anim;
    private AudioSource audio;
    private bool isAlive = true;
    private bool move;
    private bool hitted;
    private Vector3 startPoint;
    [SerializeField]
    private ParticleSystem mainJet;
    private Transform finish;
    private int hits;
    private float fuel;
    public float fuelLossRate;
    public float maxFuel;

    private void Awake()
    {
        audio = GetComponent<AudioSource>();
        startPoint = transform.position;
        // Fuel starts full from the Inspector value of maxFuel.
        fuel = maxFuel;
    }

    private void Update()
    {
        if(LevelUIController.instance.IsGameplayEnabled)
        {
            // After Finish the body is kinematic and finish is set, so the ship circles the finish
            // point at 500 degrees a second while closing in at 0.5 units a second.
            if (body.isKinematic && finish != null && isAlive)
            {
                transform.RotateAround(finish.position, Vector3.forward, Time.deltaTime * 500f);
                transform.position = Vector3.MoveTowards(transform.position, finish.position, Time.deltaTime * 0.5f);
            }
            // A touch on the pause button does not count as steering. Any frame without steering
            // turns off the jet and its sound.
            if (Input.touchCount > 0 && isAlive && !body.isKinematic && !GameplayMenuController.instance.IsMouseOnPauseButton())
            {
                move = true;
            }
            else
            {
                move = false;
                ParticleSystem.EmissionModule emis = mainJet.emission;
                emis.enabled = false;
                if (audio.isPlaying)
                    audio.Stop();
            }

            if (move)
            {
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                Quaternion targetRotation = Quaternion.LookRotation(Vector3.forward, touchPosition - transform.position);
                float angle = Quaternion.Angle(transform.rotation, targetRotation);
                // t grows as the remaining angle shrinks. With moveSpeed 3 at 60 fps, angle 170
                // gives 20/100*3/60 = 0.01, and angle 10 gives 180/100*3/60 = 0.09.
                float t = (180f - angle + 10) / (100) * moveSpeed * Time.deltaTime;
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, t);
                // Thrust, the jet and fuel burn happen only when the ship almost faces the touch,
                // so turning in place costs no fuel.
                if (angle < 5f)
                {
                    Vector3 direction = touchPosition - transform.position;
                    // The speed cap only blocks new impulses; it does not slow the body.
                    if (body.velocity.magnitude < maxVelocity)
                    {
                        body.AddForce(direction.normalized * moveSpeed * Time.deltaTime, ForceMode2D.Impulse);
                    }
                    ParticleSystem.EmissionModule emis = mainJet.emission;
                    emis.enabled = true;
                    if (!audio.isPlaying && SaveLoadController.instance.soundVolume > 0f && Time.timeScale > 0f)
                    {
                        audio.Play();
                    }
                    fuel = Mathf.Clamp(fuel - fuelLossRate * Time.deltaTime * Time.timeScale, 0f, maxFuel);
                    if (fuel <= 0f)
                    {
                        // OutOfFuel clears isAlive, so steering stops from the next frame and this
                        // call is not repeated.
                        StartCoroutine(OutOfFuel());
                    }
                }
            }
        }
    }

    private IEnumerator OutOfFuel()
    {
        isAlive = false;
        // Both divisions are integer divisions, so each part becomes zero once its speed is below
        // 1. For example, 0.95 gives 9/10 = 0, while 1.5 gives 15/10 = 1.
        yield return new WaitUntil(() => new Vector2((int)(body.velocity.x * 10) / 10, (int) (body.velocity.y * 10) / 10) == Vector2.zero);
        // A fuel pickup during the wait refills fuel, so Death follows only if the tank is still
        // empty.
        if(fuel <= 0f)
            Death(false);
    }

    public void Death(bool isCrashed)
    {
        // Stopping coroutines first cancels a pending ApplyHit or OutOfFuel so neither fires after
        // death.
        StopAllCoroutines();
        if (SaveLoadController.instance.vibration)
            Handheld.Vibrate();
        if (isCrashed)
        {
            // A crash freezes physics and disables the collider, while an out-of-fuel death leaves
            // the body as it is.
            anim.Play("Crash");
            body.isKinematic = true;
            collider.enabled = false;
        }
        move = false;
        isAlive = false;
        StartCoroutine(GameController.instance.Defeat(isCrashed));      
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Obstacles")
        {
            // The first contact only warns, and hits increases one second later. Any contact once
            // hits is at least 1 crashes. Stay fires every physics step, but only the first
            // contact starts ApplyHit.
            if (hits >= 1)
            {
                AudioController.instance.PlayHitSound();
                AudioController.instance.PlayExplosionSound();
                Camera.main.GetComponent<CameraController>().SetEnded();
                Death(true);
            }
            else
            {
                // hitted is never reset here, so this sound and ApplyHit come only on the first contact.
                if(!hitted)
                {
                    AudioController.instance.PlayHitSound();
                    hitted = true;
                    StartCoroutine(ApplyHit());
                }
                if (SaveLoadController.instance.vibration)
                    Handheld.Vibrate();
            }
        }
    }

    private IEnumerator ApplyHit()
    {
        yield return new WaitForSeconds(1f);
        hits++;
        LevelUIController.instance.PlayShipAnimation();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        switch(other.gameObject.tag)
        {
            case "Fuel":
                // Picking up fuel restores isAlive, so steering works again, and sets drag to 1.
                StopCoroutine(OutOfFuel());
                body.drag = 1f;
                isAlive = true;
                AudioController.instance.PlayFuelSound();
                fuel = maxFuel;
                break;
            case "Star":
                AudioController.instance.PlayStarSound();
                GameController.instance.GainStar();
                break;
            case "Finish":
                // Finish cancels pending hits and fuel checks. It then makes the body kinematic,
                // which Update uses to start the spin toward finish.
                StopAllCoroutines();
                finish = other.transform;
                Camera.main.GetComponent<CameraController>().SetEnded();
                anim.Play("Win");
                AudioController.instance.PlayBlackHoleSound();
                move = false;
                body.isKinematic = true;
                collider.enabled = false;
                GameController.instance.Victory();
                break;
        }
    }

    /// <summary>
    /// Read-only views of the hit count and remaining fuel for other code.
    /// </summary>
    public int Hits { get { return hits; } }
    public float Fuel { get { return fuel; } }
}
