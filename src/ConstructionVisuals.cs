/*
 * Animates a crane by activating its stage objects one by one, waiting 1/craneBuildSpeed seconds
 * before each stage. Play starts the coroutine for a given height. Reset stops any running
 * animation, hides every stage and undoes a negative horizontal scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ConstructionVisuals : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] craneStages;
    [SerializeField]
    private float craneBuildSpeed = 4;
    public float maxCraneAlpha = 1;

    public float wiggleRoom;
    public float minOffset;

    public int numberOfStages { get { return craneStages.Length; } }

    private void Start()
    {
        // Clamped to between 0.01 and 1000, so the per-stage delay 1/craneBuildSpeed stays between
        // 0.001 and 100 seconds and never divides by zero.
        craneBuildSpeed = Mathf.Clamp(craneBuildSpeed, 1f/100f, 1000);
    }

    public void Reset()
    {
        StopAllCoroutines();

        foreach (RectTransform craneStage in craneStages)
        {
            craneStage.gameObject.SetActive(false);
        }

        // A mirrored object is flipped back to a positive x scale; y and z are kept.
        if (transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    public void Play(int height)
    {
        StartCoroutine(AnimateCrane(height));
    }

    private IEnumerator AnimateCrane(int height)
    {
        // Waits for the end of the current frame before the first stage delay begins.
        yield return new WaitForEndOfFrame();

        // Heights above the stage count are capped. For example, height 7 with 5 stages shows 5
        // stages, and zero or a negative height shows none.
        for (int i = 0; i < Mathf.Min(height, craneStages.Length); i++)
        {
            yield return new WaitForSeconds(1f/craneBuildSpeed);
            craneStages[i].gameObject.SetActive(true);
        }
    }
}
