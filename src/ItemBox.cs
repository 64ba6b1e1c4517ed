/*
 * Runs an item box on a 5×5 grid. GenerateBox places the box in a cell and fades it in while
 * shrinking it over 25 fixed steps. OpenBox waits, plays the open animation, then hides the box
 * and resets its index to -1, which together with OnMap marks it as off the map.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;

public class ItemBox : MonoBehaviour
{
    public bool OnMap
    {
        get { return rend != null && rend.enabled; }
    }
    public int PositionIndex
    {
        get { return bPositionIndex; }
    }

    Transform bTransform;

    Animator anim;

    ObscuredInt bPositionIndex;
    SpriteRenderer rend;

    // Use this for initialization
    private void Start()
    {
        bPositionIndex = -1;
        bTransform = transform;
        anim = GetComponent<Animator>();
        rend = GetComponent<SpriteRenderer>();
        rend.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetAlpha(float alpha)
    {
        Color c = Color.white;
        c.a = alpha;
        rend.color = c;
    }

    public void GenerateBox(int positionIndex, float alpha)
    {
        rend.enabled = true;
        // Maps indices 0 to 24 to cells from -2 to 2 on each axis. For example, 13 gives x = 13 %
        // 5 − 2 = 1 and y = 13 / 5 − 2 = 0.
        bTransform.position = new Vector3(positionIndex % 5 - 2, positionIndex / 5 - 2);
        bPositionIndex = positionIndex;

        StartCoroutine(GenerateBoxAnimation(alpha));
    }

    IEnumerator GenerateBoxAnimation(float alpha)
    {
        SetAlpha(0);
        for (int i = 0; i < 25; i++)
        {
            // The first step uses 4% of the target alpha at scale 1.96. The last step (i = 24)
            // reaches the full alpha at scale 1.
            rend.color = new Color(1, 1, 1, alpha * 0.04f * (i+1));
            bTransform.localScale = Vector3.one * (1 + (24 - i) * 0.04f);
            yield return new WaitForFixedUpdate();
        }
    }

    public void OpenBox(float alpha, float waitSec)
    {
        StartCoroutine(OpenBoxAnimation(alpha, waitSec));
    }

    public IEnumerator OpenBoxAnimation(float alpha, float waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        SetAlpha(alpha);
        anim.SetBool("Open", true);
        // The Open flag is cleared after half a second so the animation can play again when the
        // box is reused.
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("Open", false);
        bPositionIndex = -1;
        rend.enabled = false;
    }
}
