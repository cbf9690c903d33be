/*
 * Repeatedly casts a line between two points and calls trapFunction on every collider hit that
 * matches the layer filter, until the trap's duration runs out. A trap missing its ends, duration
 * or function is recycled at start. A singleShot trap is recycled after the first tick that hits
 * anything, and the looping sound is stopped when the object is destroyed.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

    public Transform start;
    public Transform end;
    public LayerMask filter;
    public float duration;
    public float interval = 0.5f;
    public bool singleShot = false;
    public AudioClip spawnSound;
    public AudioClip sound;

    public System.Action<GameObject> trapFunction;

    RaycastHit2D[] result;
    float durationTimer, timer;

	// Use this for initialization
	void Start () {
        
        if(start == null || end == null || duration <= 0f || trapFunction == null)
        {
            gameObject.Recycle();
        }
        else
        {
            // Holds at most 50 hits per cast; further hits are not reported.
            result = new RaycastHit2D[50];
            durationTimer = duration;
            // The first cast comes one interval after start, e.g. 0.5 s with the default.
            timer = interval;

            if(spawnSound)
            {
                spawnSound.PlayOneShot();
            }
            if(sound)
            {
                sound.Play(-1, 1f, true);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        durationTimer -= Time.deltaTime;
        timer -= Time.deltaTime;

        if(durationTimer <= 0)
        {
            gameObject.Recycle();
        }

        if(timer <= 0)
        {
            // Casts from start to end once per interval, not every frame.
            int count = Physics2D.LinecastNonAlloc(start.position, end.position, result, filter.value);
            if(count > 0)
            {
                for(int i = 0; i < count; i++)
                    trapFunction(result[i].collider.gameObject);

                if(singleShot)
                {
                    gameObject.Recycle();
                }
            }
            timer = interval;
        }
	}

    void OnDestroy()
    {
        if(sound)
        {
            sound.Stop();
        }
    }
}
