/*
 * When enabled, hides its own game object if any trait it is flagged with is already 5 on the
 * linked InterviewManager. The three flags are checked independently, so any one of them at 5 is
 * enough.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardType : MonoBehaviour
{
    public bool Honesty;
    public bool Adaptability;
    public bool Confidence;
    public InterviewManager manager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// OnEnable runs each time InterviewManager activates the question objects, so the check uses
    /// the trait values at that moment.
    /// </summary>
    void OnEnable(){
        if(Honesty){
            if(manager.playerHonesty == 5)
            {
                gameObject.SetActive(false);
            }
        }

        if (Adaptability)
        {
            if (manager.playerAdaptability == 5)
            {
                gameObject.SetActive(false);
            }
        }

        if (Confidence)
        {
            if (manager.playerConfidence == 5)
            {
                gameObject.SetActive(false);
            }
        }

    }
}
