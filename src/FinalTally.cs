/*
 * Animates two poll bars rising from zero: red toward finalPoll percent and blue toward the rest.
 * Once both reach their targets, it fires OnWin if finalPoll is above 50, otherwise OnLose. Start
 * reads the percentage GameManager saved and calls Play. Play finds the bars by name, fixes the
 * height-per-percent scale and starts the drum roll, and Update then grows the bars each frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class FinalTally : MonoBehaviour
{
    [Range(0, 100)]
    private int finalPoll;
    private bool playing = false;
    private RectTransform redBar, blueBar;
    private float scale = 4;

    public UnityEvent OnWin;
    public UnityEvent OnLose;

    [SerializeField]
    private AudioClip drumRoll;

    public void Start()
    {
        // If the key is missing, the value is 0: red targets nothing, blue targets the full
        // height, and the result is a loss.
        finalPoll = PlayerPrefs.GetInt("Final Poll Numbers", 0);
        Play();
    }

    public void Play()
    {
        redBar = (RectTransform)GameObject.Find("Red Bar").transform;
        blueBar = (RectTransform)GameObject.Find("Blue Bar").transform;
        // The bars' starting height counts as 100 percent. For example, a 400-unit bar gives scale
        // 4, so finalPoll 60 targets red 240 and blue 160. A zero height falls back to scale 1.
        scale = redBar.sizeDelta.y / 100;
        if (scale <= 0)
        {
            scale = 1;
        }
        // Both bars are collapsed to zero height before growth begins.
        redBar.sizeDelta = new Vector2(redBar.sizeDelta.x, 0);
        blueBar.sizeDelta = new Vector2(blueBar.sizeDelta.x, 0);

        GetComponent<AudioSource>().clip = drumRoll;
        GetComponent<AudioSource>().Play();
        playing = true;
    }

    void Update()
    {
        if (playing)
        {
            // A bar keeps growing while it is below its target. Growth can overshoot the target,
            // and the bar then stops.
            bool redSpinning = redBar.sizeDelta.y < finalPoll * scale;
            bool blueSpinning = blueBar.sizeDelta.y < (100 - finalPoll) * scale;
            if (redSpinning)
            {
                // Red's random step is multiplied by height/50 + 1, so it speeds up as it rises:
                // at height 100 the factor is 3.
                redBar.sizeDelta = new Vector2(
                    redBar.sizeDelta.x,
                    redBar.sizeDelta.y + (Random.Range(0.1f, 4) * (redBar.sizeDelta.y / 50 + 1) * scale * Time.smoothDeltaTime)
                );
            }
            if (blueSpinning)
            {
                // With one int and one float argument this is the float Random.Range. Its upper
                // limit falls as blue rises: 120 at height 0, and 5 at height 115.
                blueBar.sizeDelta = new Vector2(
                    blueBar.sizeDelta.x,
                    blueBar.sizeDelta.y + (Random.Range(1, (600 / (blueBar.sizeDelta.y + 5)))) * scale * Time.smoothDeltaTime
                );
            }
            // A lagging red gets an extra step proportional to the gap. Once blue has finished,
            // red instead rises steadily at 50·scale per second.
            if (redSpinning && redBar.sizeDelta.y < blueBar.sizeDelta.y)
            {
                redBar.sizeDelta = new Vector2(
                    redBar.sizeDelta.x,
                    redBar.sizeDelta.y + (blueBar.sizeDelta.y - redBar.sizeDelta.y) * (Random.Range(0.1f, 4) * (redBar.sizeDelta.y / 50 + 1) * scale * Time.smoothDeltaTime)
                );
            }
            else if (redSpinning && !blueSpinning)
            {
                redBar.sizeDelta = new Vector2(
                    redBar.sizeDelta.x,
                    redBar.sizeDelta.y + 50 * scale * Time.smoothDeltaTime
                );
            }

            // This mirrors the red rule, so the bars tend to stay level until one of them stops.
            if (blueSpinning && blueBar.sizeDelta.y < redBar.sizeDelta.y)
            {
                blueBar.sizeDelta = new Vector2(
                    blueBar.sizeDelta.x,
                    blueBar.sizeDelta.y + (Random.Range(1, (600 / (blueBar.sizeDelta.y + 5)))) * scale * Time.smoothDeltaTime
                );
            }
            else if (blueSpinning && !redSpinning)
            {
                blueBar.sizeDelta = new Vector2(
                    blueBar.sizeDelta.x,
                    blueBar.sizeDelta.y + 50 * scale * Time.smoothDeltaTime
                );
            }

            // GetComponentInChildren returns the bar's own Transform, and enumerating it visits
            // its direct children. Each child is moved to the top of the bar.
            foreach (Transform t in redBar.GetComponentInChildren<Transform>())
            {
                t.localPosition = new Vector3(
                    t.localPosition.x,
                    redBar.rect.height,
                    t.localPosition.z
                );
            }
            foreach (Transform t in blueBar.GetComponentInChildren<Transform>())
            {
                t.localPosition = new Vector3(
                    t.localPosition.x,
                    blueBar.rect.height,
                    t.localPosition.z
                );
            }

            if (!redSpinning && !blueSpinning)
            {
                playing = false;
                // Exactly 50 counts as a loss.
                if (finalPoll > 50)
                {
                    OnWin.Invoke();
                }
                else
                {
                    OnLose.Invoke();
                }
            }
        }

    }
}
