/*
 * Tracks whether a bush is still alive. OnBurnOut plays the burn animation and clears the obscured
 * alive flag, and EnableSelect toggles the first child as its selection area. Start must run
 * before these methods or Position are used.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class BushController : MonoBehaviour
{
    public Vector3 Position
    {
        get { return bTransform.position; }
    }

    public bool IsAlive
    {
        get { return isAlive; }
    }

    Transform bTransform;
    GameObject selectArea;
    Animator anim;
    BoxCollider2D coll;

    ObscuredBool isAlive;

    // Use this for initialization
    private void Start()
    {
        isAlive = true;
        bTransform = transform;
        anim = GetComponent<Animator>();
        selectArea = bTransform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBurnOut()
    {
        anim.SetBool("Burn", true);
        isAlive = false;
    }

    public void EnableSelect(bool enabled)
    {
        selectArea.SetActive(enabled);
    }
}
