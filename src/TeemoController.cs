/*
 * Drives one Teemo sprite on the board: its visibility, health bar, one-hit shield and animated
 * moves. Start caches the renderer, the health bar (child 0, with its fill as that child's first
 * child) and the shield (child 1), so InitializeTeemo, SetTeemoAlpha and the other calls rely on
 * Start having run. Move picks a rotate-walk-unrotate coroutine or a shrink-teleport-grow
 * coroutine, both stepping once per FixedUpdate; Attacked and Heal keep tHP and the fill bar's
 * x-scale in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeemoController : MonoBehaviour
{
    //Set in Inspector
    public PlayerSort playerSort;

    /// <summary>
    /// 이하 프로퍼티 ---------------------------------------------------------------------
    /// </summary>
    
    // HP
    public float HP { get { return tHP; } }
    public bool ShieldOn { get { return tShieldOn; } }

    /// <summary>
    /// 이하 프로퍼티 끝 -------------------------------------------------------------------------
    /// </summary>

    SpriteRenderer rend;
    Transform tTransform;

    // 체력 관련 변수
    float tHP;
    GameObject hpBar;
    Transform hpBarFill;

    /// <summary>
    /// Moved to the start point and then the end point during a teleport, and hidden when that
    /// coroutine ends.
    /// </summary>
    public Transform teleportEffect;
    GameObject shield;
    bool tShieldOn;

    public AudioClip teleportSound;

    /// <summary>
    /// Resets sprite, position and shield and shows the health bar; HP is not reset here, Heal does
    /// that.
    /// </summary>
    public void InitializeTeemo(Sprite sprite, Vector3 position)
    {
        rend.sprite = sprite;
        tTransform.position = position;
        hpBar.SetActive(true);
        tShieldOn = false;
    }

    void Start()
    {        
        rend = GetComponent<SpriteRenderer>();
        tTransform = transform;

        // 체력 바 초기화
        tHP = GameConsts.TeemoHP;
        hpBar = tTransform.GetChild(0).gameObject;
        hpBarFill = tTransform.GetChild(0).GetChild(0);
        hpBar.SetActive(false);

        // 방패 초기화
        shield = tTransform.GetChild(1).gameObject;
        shield.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void SetTeemoAlpha(float alpha)
    {
        Color rendColor = Color.white;
        rendColor.a = alpha;
        rend.color = rendColor;
        // Alpha 0 hides the health bar and shield with the sprite; any other alpha shows the bar,
        // and the shield only if one is held.
        hpBar.SetActive(alpha != 0);
        shield.SetActive(alpha != 0 && tShieldOn);
    }

    public void Move(Vector3 position, float alpha, bool teleport)
    {
        // When already at the target, only the alpha changes and no coroutine starts.
        if (tTransform.position == position)
        {
            SetTeemoAlpha(alpha);
            return;
        }

        if (teleport)
        {
            StartCoroutine(TeleportAnimation(position, alpha));
        }
        else
        {
            StartCoroutine(MoveAnimation(position, alpha));
        }
    }

    IEnumerator MoveAnimation(Vector3 position, float alpha)
    {        
        // A move into hiding fades out at once; otherwise the new alpha is applied at the halfway
        // step below.
        if (alpha == 0) {
            // Alpha Fade Out
            SetTeemoAlpha(alpha);
        }

        Vector3 interval = position - tTransform.position;
        Vector3 rotEuler = Vector3.zero;

        // 오른쪽
        if (interval.x > 0)
        {
            // 오른쪽 위
            if (interval.y > 0)
                rotEuler.z = 135f;
            // 오른쪽 아래
            else if (interval.y < 0)
                rotEuler.z = 45f;
            // 오른쪽
            else
                rotEuler.z = 90f;
        }
        // 왼쪽
        else if (interval.x < 0)
        {
            // 왼쪽 위
            if (interval.y > 0)
                rotEuler.z = -135;
            // 왼쪽 아래
            else if (interval.y < 0)
                rotEuler.z = -45f;
            // 왼쪽
            else
                rotEuler.z = -90f;
        }
        else
        {    
            // 위
            if (interval.y > 0)
                rotEuler.z = 180f;
            // 아래
            else if (interval.y < 0)
                rotEuler.z = 0;
            else
                rotEuler.z = 0;
        }

        // 회전
        if (rotEuler.z != 0)
        {
            // The facing turn is split into 13 equal steps, e.g. moving up-right turns 135/13 ≈
            // 10.4 degrees per step; moving straight down or not at all keeps rotation 0 and skips
            // both turn loops.
            for (int i = 0; i < 13; i++)
            {
                tTransform.Rotate(rotEuler / 13);
                yield return new WaitForFixedUpdate();
            }
        }
        // 만약 중간에 다른 애가 부딪혀서 각도가 바껴도 제자리로 돌아오게
        tTransform.rotation = Quaternion.Euler(rotEuler);
        
        // 이동
        for (int i = 0; i < 24; i++)
        {
            // At step 12 of 24 the alpha is set, so visibility changes mid-move.
            if (i == 12)
            {
                // Alpha Add or Sub
                SetTeemoAlpha(alpha);
            }
            // Each of 24 steps moves 1/24 of the offset; the position is then snapped to the exact
            // target to remove float drift.
            tTransform.position += interval / 24;
            yield return new WaitForFixedUpdate();
        }
        // 만약 빠르게 지나가면서 못 멈췄을 때 위치 강제고정
        tTransform.position = position;

        // 역회전
        if (rotEuler.z != 0)
        {
            for (int i = 0; i < 13; i++)
            {
                tTransform.Rotate(rotEuler / -13);
                yield return new WaitForFixedUpdate();
            }
        }
        // 만약 중간에 다른 애가 부딪혀서 각도가 바껴도 제자리로 돌아오게
        tTransform.rotation = Quaternion.identity;
    }

    IEnumerator TeleportAnimation(Vector3 position, float alpha)
    {
        teleportEffect.position = tTransform.position;
        // The effect and sound play at the start point only if the sprite was visible there.
        if (rend.color.a == 0)
            teleportEffect.gameObject.SetActive(false);
        else
        {
            teleportEffect.gameObject.SetActive(true);
            SoundManager.Instance.PlaySound(teleportSound);
        }

        // 사라지는게
        float startAlpha = rend.color.a;
        // Over 25 steps the scale drops by 1/25 each and alpha falls as startAlpha * (24 - i) *
        // 0.04, reaching 0 at i = 24; from scale 1 this ends at scale 0.
        for (int i = 0; i < 25; i++)
        {
            tTransform.localScale -= Vector3.one / 25;
            rend.color = new Color(1, 1, 1, startAlpha * (24 - i) * 0.04f);
            yield return new WaitForFixedUpdate();
        }

        tTransform.position = position;
        teleportEffect.position = position;
        if (alpha == 0)
            teleportEffect.gameObject.SetActive(false);
        else
            teleportEffect.gameObject.SetActive(true);

        // 나타나는게
        SetTeemoAlpha(alpha);
        // SetTeemoAlpha above sets the health bar and shield for the new alpha; the loop then
        // regrows scale by 1/25 per step and ramps alpha as alpha * (i + 1) * 0.04, reaching the
        // full target at i = 24.
        for (int i = 0; i < 25; i++)
        {
            transform.localScale += Vector3.one / 25;
            rend.color = new Color(1, 1, 1, alpha * (i + 1) * 0.04f);            
            yield return new WaitForFixedUpdate();
        }
        teleportEffect.gameObject.SetActive(false);
    }

    public void GetShield()
    {
        tShieldOn = true;
        // The shield object is shown only while the health bar is active, which SetTeemoAlpha ties
        // to a nonzero alpha; tShieldOn is set either way.
        shield.SetActive(hpBar.activeInHierarchy);
    }

    /// <summary>
    /// Returns true when HP ends at or below 0; a shielded hit still returns true if HP was already
    /// 0 or less.
    /// </summary>
    public bool Attacked(float damage)
    {
        Debug.Log("Attacked " + damage + "Damaged");
        // A held shield absorbs the whole hit and is used up, leaving HP untouched.
        if (tShieldOn)
        {
            tShieldOn = false;
            shield.SetActive(false);
        }
        else
        {
            tHP -= damage;
            // The fill's x-scale is HP over max, clamped to 0..1: with TeemoHP 4, a hit of 2
            // leaves 2 HP and a half bar.
            hpBarFill.localScale = new Vector3(Mathf.Clamp(tHP / GameConsts.TeemoHP, 0, 1), 1, 1);
        }

        // 사망 판정
        return tHP <= 0;
    }

    public void Heal()
    {
        tHP = GameConsts.TeemoHP;        
        hpBarFill.localScale = new Vector3(Mathf.Clamp(tHP / GameConsts.TeemoHP, 0, 1), 1, 1);
    }
}
