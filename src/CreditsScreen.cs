/*
 * Plays the credit cards one after another each time the object is enabled. It then goes back
 * through the BackButton on the same object, if there is one. OnEnable hides every card, shows the
 * optional game title and starts PlayCredits. OnDisable stops the sequence, so re-enabling starts
 * it from the beginning.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour
{
    [SerializeField]
    private CreditTitleCard gameTitleGraphic;
    [SerializeField]
    private CreditTitleCard[] titleCards;

    [SerializeField]
    private float delayBeforeFirstCard;
    [SerializeField]
    private float delayAfterLastCard;
    [SerializeField]
    private float timeBetweenCards;

    private BackButton backButton;

    private void Awake()
    {
        backButton = GetComponent<BackButton>();
    }

    private void OnEnable()
    {
        for(int i = 0; i < titleCards.Length; i++)
        {
            titleCards[i].Setup(false);
        }
        if (gameTitleGraphic != null)
        {
            gameTitleGraphic.Setup(true);
            // The title fades out together with the first card and matches its fade-out time. This
            // reads titleCards[0], so it expects at least one card whenever a title graphic is
            // set.
            gameTitleGraphic.fadeOutTime = titleCards[0].fadeOutTime;
        }
        StartCoroutine(PlayCredits());
    }

    private System.Collections.IEnumerator PlayCredits()
    {
        yield return new WaitForSeconds(delayBeforeFirstCard);

        for (int i = 0; i < titleCards.Length; i++)
        {
            titleCards[i].FadeIn();
            // Waits until the card has faded in and been shown for its duration, e.g. 0.5 + 5.0 =
            // 5.5 s with the default values.
            yield return new WaitForSeconds(titleCards[i].fadeInTime + titleCards[i].duration);
            titleCards[i].FadeOut();
            if (i == 0 && gameTitleGraphic != null)
            {
                gameTitleGraphic.FadeOut();
            }
            // The gap between cards is only added after cards other than the last, so the last
            // card's fade-out is followed directly by delayAfterLastCard.
            yield return new WaitForSeconds(titleCards[i].fadeOutTime + (i < titleCards.Length - 1 ? timeBetweenCards : 0));
        }

        yield return new WaitForSeconds(delayAfterLastCard);
        if (backButton != null)
            backButton.Back();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
