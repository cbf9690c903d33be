/*
 * Flies a bird horizontally across the screen from the side it spawns on, dropping one random item
 * when it crosses x = 0. A coroutine keeps giving it new random target heights. When the
 * horizontal tween completes, RemoveSelf stops the height tween and recycles the bird.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour
{
    public float speed, moveBy, minHeight, maxHeight;
    public GameObject[] drops;
    public AudioClip dropSound;

    bool hasDropped = false;
    Pausable p;
    DaikonForge.Tween.Tween<float> altitudeChanger;
    
    void Start()
    {
        p = GetComponent<Pausable>();

        // With a positive inspector moveBy, a bird on the left is mirrored and flies right, and a
        // bird on the right gets moveBy negated and flies left.
        if (transform.position.x < 0)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            moveBy *= -1f;
        }

        dropSound.PlayOneShot(false);

        // The end position is relative, so the bird moves moveBy units along x. The duration
        // uses the magnitude of moveBy / speed, so it stays positive for birds flying left.
        transform
            .TweenPosition()
                .SetEndValue(new Vector3(moveBy, 0f, 0f))
                .SetEndRelative(true)
                .SetDuration(Mathf.Abs(moveBy / speed))
                .SetAutoCleanup(true)
            .OnCompleted(RemoveSelf)
            .Play();

        StartCoroutine("Dive");
    }

    void Update()
    {
        // The crossing test follows the travel direction, and hasDropped limits the bird to a
        // single drop per flight.
        if ((moveBy > 0f && transform.position.x > 0f) || 
            (moveBy < 0f && transform.position.x < 0f))
        {
            if (!hasDropped)
            {
                int rand = Random.Range(0, drops.Length);
                drops[rand].Spawn(transform.position);
                hasDropped = true;
            }
        }
    }

    void RemoveSelf(DaikonForge.Tween.TweenBase sender)
    {
        // If the flight ends before Dive's first wait is over, altitudeChanger is still null and
        // there is nothing to stop.
        if (altitudeChanger != null)
        {
            altitudeChanger.Stop();
            altitudeChanger.Release();
            altitudeChanger = null;
        }
        gameObject.Recycle();
    }

    void UpdateAltitude(float y)
    {
        Vector3 newPos = transform.position;
        newPos.y = y;
        transform.position = newPos;
    }

    /// <summary>
    /// Loops until the bird is recycled. Each pass waits a pausable 0.5–3 seconds, then eases y
    /// from its current height to a random height in [minHeight, maxHeight] over 0.5–2 seconds. One
    /// tween is created on the first pass and is stopped and rewound on later passes.
    /// </summary>
    IEnumerator Dive()
    {
        while (true)
        {
            yield return StartCoroutine(p.WaitForSeconds(Random.Range(0.5f, 3f)));

            if (altitudeChanger == null)
            {
                altitudeChanger = DaikonForge.Tween.Tween<float>
                    .Obtain()
                    .SetEasing(DaikonForge.Tween.TweenEasingFunctions.EaseOutQuart)
                    .OnExecute(UpdateAltitude);
            }
            else
            {
                altitudeChanger.Stop().Rewind();
            }

            altitudeChanger
                .SetStartValue(transform.position.y)
                .SetEndValue(Random.Range(minHeight, maxHeight))
                .SetDuration(Random.Range(0.5f, 2f))
                .Play();
        }
    }
}
