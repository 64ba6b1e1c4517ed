/*
 * Runs the main menu screen: it fills its labels from Strings, toggles music and sound, and opens
 * the profile and rank panel, the mailbox and the matchmaking overlay. Each panel is filled
 * through a GameManager call that takes a callback. The callback reads a Firebase database
 * snapshot, lays out cached or instantiated rows, then hides img_buffering. Matchmaking is shared
 * by OnMultiPlay, Update, VisitorExist and OnCancelFindMatch through matchTry, matchTimer and the
 * interactable state of uCancelMatchBtn, which together show whether the player is waiting as host
 * and may still cancel. The mailbox and the mail detail view share curEmailKey, which a row click
 * sets and OnDeleteMail reads.
 */
using Firebase.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainGui : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from this object's Animation component and played once there as the entry
    /// animation.
    /// </summary>
    private Animation anim;
    public Button uSinglePlayBtn, uMultiPlayBtn, uShopBtn;
    public Text uSinglePlayText, uMultiPlayText, uShopText;
    public Text uSettingsText;
    public Text uMusicText, uSoundText;
    public Text uMusicOn, uSoundOn;
    public Text uLogoutText, uLikePageText;
    public Text uNotice;
    public Button uLogoutBtn;
    public Dropdown uLanguage;

    //프로필
    public GameObject uProfile_Canvas;
    public Text uProfileTitle;
    public Text uRankTitle;
    public Text uUserName;
    public Image uWinRateBar, uTierIcon;
    public Text uWinRateText, uTierText, uLeaguePointText;
    //랭크
    public Text uMyRankText, uRankMyTierText, uRankMyName;
    /// <summary>
    /// Content rect of the rank scroll list. Its height and anchored y are recomputed for each
    /// result so the visible rows fit, and Start reads its first 100 children as the row cache.
    /// </summary>
    public RectTransform uRankUserListRect;
    //array가 transform에 비해 훨씬 퍼포먼스가 좋아서 미리 전체 얻어옴
    private Transform[] uRankUserList;

    //우편함
    public GameObject uPostBoxCanvas;
    public Text uPostBoxText;
    public Text uMailCountText;
    public Text uClosePostBoxText;
    // 메일 prefab
    public RectTransform uMailPrefab;
    /// <summary>
    /// Parent of the instantiated mail rows, which are destroyed and rebuilt on every
    /// OnLoadPostBox.
    /// </summary>
    public RectTransform uMailContent;
    public Sprite mailOpen;
    public Sprite mailClose;

    //우편 (Detail)
    public GameObject uMailCanvas;
    public Text uMailSenderText;
    public Text uMailMessageText;
    public Text uMailSkinText;
    public Text uMailGoldText;
    public Text uCloseMailText;
    public Text uDeleteMailText;
    //열린 우편 Key
    private string curEmailKey;

    //매치 찾기
    public GameObject uFindingMatch;
    public Text uFindingText;
    public Text uCancelText;
    public Button uCancelMatchBtn;
    /// <summary>
    /// Seconds spent in the current search step; it grows only while matchTry is above 0, and
    /// Update or OnCancelFindMatch sets it back to 0.
    /// </summary>
    private float matchTimer;
    /// <summary>
    /// Search step from 0 to 3, where 0 means not searching; OnMultiPlay passes 100 * matchTry to
    /// FindMatch, so the range grows 100, 200, 300 and then stays at 300.
    /// </summary>
    private int matchTry;

    //버퍼링 이미지.
    public GameObject img_buffering;

    public Text uSinglePlayComingSoon;

    public GameObject uGetHiddenSkinCanvas;
    public Text uGetHiddenSkinText;
    /// <summary>
    /// Counts taps for TryToGetHiddenSkin; nothing in this class resets it, so after ten taps every
    /// further tap reopens the canvas while the skin is still missing.
    /// </summary>
    private int getHiddenSkinTrigger = 0;//10되면 지급

    /// <summary>
    /// Caches the rank rows, sets every label, then plays the entry animation; matchTry starts at 0
    /// so Update does not run the match timer.
    /// </summary>
    private void Start()
    {
        uSinglePlayComingSoon.text = Strings.ComingSoon.value;
        anim = GetComponent<Animation>();
        //랭크 리스트 캐싱.
        uRankUserList = new Transform[100];
        // uRankUserListRect must have at least 100 children, or GetChild throws here; OnProfile
        // later indexes these cached rows by rank.
        for (int i = 0; i < uRankUserList.Length; ++i)
            uRankUserList[i] = uRankUserListRect.GetChild(i);

        //UI 전부 다 셋팅
        SetUI();
        //등장 애니메이션
        anim.Play();

        matchTry = 0;
        GameManager.Instance.SearchRemainData();
    }

    /// <summary>
    /// Drives the host wait timeout; uCancelMatchBtn is interactable only while this client waits
    /// as host with no visitor yet.
    /// </summary>
    private void Update()
    {
        //매치 타이머
        if (matchTry > 0)
            matchTimer += Time.deltaTime;

        // After 30 seconds with no visitor, the client stops waiting and searches again;
        // OnMultiPlay raises matchTry, so the next FindMatch uses a wider range, for example 100
        // then 200.
        if (matchTimer > 30 && uCancelMatchBtn.interactable)//기다림 Cancel
        {
            matchTimer = 0;
            // Passing VisitorExist removes the listener that WaitVisitor registered, so a visitor
            // arriving later no longer changes the cancel button.
            GameManager.Instance.RemoveWaiting(VisitorExist, (task) =>
            {
                if (task.IsCompleted)
                    OnMultiPlay(); //다시 시작
            });
        }
    }

    /// <summary>
    /// 게임 조작법 등 각종 UI 셋팅.
    /// </summary>
    private void SetUI()
    {
        // SetLanguage calls this again, so every label picks up the values for the current
        // language.
        uSinglePlayText.text = Strings.SinglePlay.value;
        uMultiPlayText.text = Strings.MultiPlay.value;
        uShopText.text = Strings.Shop.value;
        uSettingsText.text = Strings.Settings.value;
        uMusicText.text = Strings.Music.value;
        uSoundText.text = Strings.Sound.value;
        // The on/off label and its colour follow the SoundManager flags: white for on, gray for
        // off.
        uMusicOn.text = SoundManager.Instance.IsMusicOn ? Strings.On.value : Strings.Off.value;
        uMusicOn.color = SoundManager.Instance.IsMusicOn ? Color.white : Color.gray;
        uSoundOn.text = SoundManager.Instance.IsSoundOn ? Strings.On.value : Strings.Off.value;
        uSoundOn.color = SoundManager.Instance.IsSoundOn ? Color.white : Color.gray;
        uLogoutText.text = Strings.Logout.value;
        uLikePageText.text = Strings.LikePage.value;
        // Moves the dropdown to the index of the current language in Strings.Languages, the same
        // list SetLanguage indexes.
        uLanguage.value = Strings.Languages.IndexOf(GameManager.Instance.Language);
        uNotice.text = Strings.Notice.value;
        uProfileTitle.text = Strings.Profile.value;
        uRankTitle.text = Strings.Rank.value;
        uFindingText.text = Strings.FindingOpponent.value;
        uCancelText.text = Strings.Cancel.value;
        uPostBoxText.text = Strings.PostBox.value;
        uClosePostBoxText.text = Strings.Close.value;
        uCloseMailText.text = Strings.Close.value;
        uDeleteMailText.text = Strings.Delete.value;
        uGetHiddenSkinText.text = Strings.GetHiddenSkin.value;
    }

    /// <summary>
    /// Each tap raises the counter; the canvas opens only from the tenth tap on, and only while
    /// Me.SkinList lacks id 17.
    /// </summary>
    public void TryToGetHiddenSkin()
    {
        getHiddenSkinTrigger += 1;
        //10번 이상 눌렀고 히든 스킨이 없는 경우
        if (getHiddenSkinTrigger >= 10 && !GameManager.Instance.Me.SkinList.Contains(17))
            uGetHiddenSkinCanvas.SetActive(true);
    }

    /// <summary>
    /// Shows the buffering image, asks GameManager to grant the skin, and on completion hides both
    /// the buffering image and the prompt.
    /// </summary>
    public void GetHiddenSkin()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.GetHiddenSkin((task) =>
        {
            if (task.IsCompleted)
            {
                img_buffering.SetActive(false);
                uGetHiddenSkinCanvas.SetActive(false);
            }
        });

    }

    /// <summary>
    /// 프로필 셋팅.
    /// </summary>
    private void SetProfile()
    {
        // Win rate is wins over games played, with 0 when no games are played, so the division is
        // never by zero.
        User me = GameManager.Instance.Me;
        uUserName.text = GameManager.Instance.Me.UserName;
        int numGame = me.Win + me.Lose;
        // Example: 7 wins and 3 losses give 0.7, so the bar is 70% filled and the label reads
        // "70%".
        float winRate = numGame == 0 ? 0 : (float)me.Win / numGame;
        uWinRateBar.fillAmount = winRate;
        // Under 10 games the Unranked icon loads; otherwise the tier index is LP / 500 in integer
        // division, clamped to 0..6. For example, LP 1234 gives index 2 and LP 4000 gives 8,
        // clamped to 6. The English tier name is the resource file name.
        uWinRateText.text = (winRate * 100).ToString("#0") + "%";

        //Tier
        if (numGame < 10)
            uTierIcon.sprite = Resources.Load<Sprite>("Tier/" + Strings.Unranked[SystemLanguage.English]);
        else
            uTierIcon.sprite = Resources.Load<Sprite>("Tier/" + Strings.Tier[Mathf.Clamp(me.LP / 500, 0, 6)][SystemLanguage.English]);
        //Tier 텍스트
        uTierText.text = me.GetTierText;
        //LP 텍스트
        uLeaguePointText.text = me.GetLPText;
    }

    /// <summary>
    /// Fills the profile, then chains three lookups: the top 100 for the list, the total user
    /// count, and the player's own rank. The canvas appears only after all needed steps succeed,
    /// and any failed step just hides the buffering image.
    /// </summary>
    public void OnProfile()
    {
        SetProfile();

        User userInfo = GameManager.Instance.Me;
        uRankMyName.text = userInfo.UserName;
        img_buffering.SetActive(true);
        GameManager.Instance.ReportScore();
        GameManager.Instance.GetTop100((task) =>
        {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted)
            {
                // A null value means no ranking entries, so all 100 cached rows are hidden and the
                // list keeps its 7-row height.
                if (task.Result.Value == null)
                {
                    //데이터 없음.
                    //리스트 숨김.
                    uRankUserListRect.sizeDelta = new Vector2(0, 7 * 90);
                    uRankUserListRect.anchoredPosition = new Vector2(0, -315);
                    for (int i = 0; i < uRankUserList.Length; ++i)
                        uRankUserList[i].gameObject.SetActive(false);

                }
                else
                {
                    //랭커 갯수
                    int numRanker = (int)task.Result.ChildrenCount;

                    // More than 7 rankers make the list 80 units per row, and the anchored y is
                    // half that height, negative. For example, 20 rankers give height 1600 and y
                    // -800. Fewer rankers keep the fixed 630 and -315.
                    if (numRanker > 7)
                    {
                        uRankUserListRect.sizeDelta = new Vector2(0, numRanker * 80);
                        uRankUserListRect.anchoredPosition = new Vector2(0, numRanker * -40);
                    }
                    else
                    {
                        uRankUserListRect.sizeDelta = new Vector2(0, 630);
                        uRankUserListRect.anchoredPosition = new Vector2(0, -315);
                    }

                    Dictionary<string, object> userDic = (Dictionary<string, object>)task.Result.Value;
                    // The ranking is read as a name-to-score dictionary and sorted by score,
                    // highest first, so list index i is rank i + 1.
                    var myDic = from pair in userDic
                                orderby pair.Value descending
                                select pair; //딕셔너리를 값 기준으로 Ordering.

                    List<KeyValuePair<string, object>> myList = myDic.ToList();

                    for (int i = 0; i < myList.Count; ++i)
                        Debug.Log(myList[i].Key + " : " + myList[i].Value);

                    //리스트 갯수만큼만 나타내고 나머진 Hide.
                    for (int i = 0; i < numRanker; ++i)
                    {
                        uRankUserList[i].gameObject.SetActive(true);
                        // In each row, child 2 shows tier and LP derived from the score and child
                        // 4 shows the key, the ranker's name.
                        uRankUserList[i].GetChild(2).GetComponent<Text>().text = User.GetTierAndLPTextFromLP(Convert.ToInt32(myList[i].Value));
                        uRankUserList[i].GetChild(4).GetComponent<Text>().text = myList[i].Key;
                    }

                    //넘어간 것들은 숨김.
                    for (int i = numRanker; i < uRankUserList.Length; ++i)
                        uRankUserList[i].gameObject.SetActive(false);
                }

                //내 Rank.
                if (userInfo.Win + userInfo.Lose < 10)
                {
                    // Players with fewer than 10 games get "-" and Unranked with no further
                    // lookups, the same rule SetProfile uses for the tier icon.
                    uMyRankText.text = "-";
                    uRankMyTierText.text = Strings.Unranked.value;
                    uProfile_Canvas.SetActive(true);
                    img_buffering.SetActive(false);
                }
                else
                {
                    // The total number of users is needed only to turn a large rank into a
                    // percentage.
                    GameManager.Instance.GetWholeUsers((task2) =>
                    {
                        if (task2.IsCompleted && !task2.IsFaulted && !task2.IsCanceled)
                        {
                            long wholeUserNum = task2.Result.ChildrenCount;
                            Debug.Log("Whole User Num : " + wholeUserNum.ToString());
                            GameManager.Instance.GetMyRank((task3) =>
                            {
                                if (task3.IsCompleted && !task3.IsFaulted && !task3.IsCanceled)
                                {
                                    long myRank = task3.Result.ChildrenCount;
                                    // Ranks up to 999 show as a number; above that, as a share of
                                    // all users, for example rank 1500 of 60000 shows "2.5%".
                                    uMyRankText.text = myRank > 999 ? ((float)myRank / wholeUserNum * 100).ToString() + "%" : myRank.ToString();
                                    uRankMyTierText.text = userInfo.GetTierText + " " + userInfo.GetLPText;
                                    uProfile_Canvas.SetActive(true);
                                    img_buffering.SetActive(false);
                                }
                                else
                                    img_buffering.SetActive(false);
                            });
                        }
                        else
                            img_buffering.SetActive(false);
                    });
                }
            }
            else
                img_buffering.SetActive(false);
        });
    }

    /// <summary>
    /// Loads all mail, rebuilds one row per mail, and wires each row to open the detail view and
    /// claim its rewards on first read.
    /// </summary>
    public void OnLoadPostBox()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.LoadPostBox((task) =>
        {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted)
            {
                if (task.Result.Value == null)//우편이 없음.
                {
                    // With no mail the count reads 0/0, the old rows are removed, and the content
                    // keeps its default height before the canvas opens.
                    uMailCountText.text = "0/0";

                    //기존 초기화.
                    for (int i = 0; i < uMailContent.childCount; ++i)
                        Destroy(uMailContent.GetChild(i).gameObject);

                    // 688 tall with y -344, half the height, is the same default layout used below
                    // for four or fewer mails.
                    uMailContent.sizeDelta = new Vector2(0, 688);
                    uMailContent.anchoredPosition = new Vector2(0, -344);

                    uPostBoxCanvas.SetActive(true);
                    img_buffering.SetActive(false);
                    return;
                }

                //메일 개수
                List<KeyValuePair<string, object>> pList = ((Dictionary<string, object>)task.Result.Value).ToList();
                // Counts mails whose read flag is false; it is shown as unread/total after the
                // loop.
                int unreadCount = 0;

                //기존 초기화.
                for (int i = 0; i < uMailContent.childCount; ++i)
                    Destroy(uMailContent.GetChild(i).gameObject);


                // More than four mails make the content 150 units per mail, with y at minus half
                // that; for example, 6 mails give height 900 and y -450.
                if (pList.Count > 4)
                {
                    uMailContent.sizeDelta = new Vector2(0, pList.Count * 150);
                    uMailContent.anchoredPosition = new Vector2(0, pList.Count * -75);
                }
                else
                {
                    uMailContent.sizeDelta = new Vector2(0, 688);
                    uMailContent.anchoredPosition = new Vector2(0, -344);
                }

                //말단부터 생김.
                for (int i = 0; i < pList.Count; ++i)
                {
                    //프리팹에서 불러옴.
                    RectTransform mailTemp = Instantiate(uMailPrefab, Vector3.zero, Quaternion.identity, uMailContent);
                    // Rows stack 150 units apart from the top, with centres at y -75, -225, -375
                    // and so on.
                    mailTemp.anchoredPosition = new Vector2(0f, -75 - 150 * i); //각각의 메일에 대한 데이터가 들어옴.
                    mailTemp.sizeDelta = new Vector2(-10, 150);
                    // Each value is a dictionary that PostBox turns into a mail: r is the read
                    // flag, n the sender, m the message, g the gold and s the skin id, with 0
                    // meaning none.
                    PostBox mailInfo = PostBox.GetPostFromDictionary((Dictionary<string, object>)pList[i].Value);
                    //read 여부 확인.
                    if (mailInfo.r)
                        mailTemp.GetChild(0).GetComponent<Image>().sprite = mailOpen;
                    else
                    {
                        mailTemp.GetChild(0).GetComponent<Image>().sprite = mailClose;
                        ++unreadCount;
                    }
                    //From.
                    mailTemp.GetChild(1).GetComponent<Text>().text = "From. " + mailInfo.n;
                    //메시지
                    mailTemp.GetChild(2).GetComponent<Text>().text = mailInfo.m;

                    // Copied into a local so each listener keeps its own key; the loop variable i
                    // is shared by every lambda made in the loop.
                    string key = pList[i].Key;
                    //버튼 할당.
                    mailTemp.GetComponent<Button>().onClick.AddListener(() =>
                    {//열린 Key값 기록.
                        // Stored so OnDeleteMail knows which mail the detail view shows.
                        curEmailKey = key;
                        //메일 상세 텍스트 설정.
                        uMailMessageText.text = mailInfo.m;
                        uMailSenderText.text = "From. " + mailInfo.n;
                        //읽었느냐
                        if (mailInfo.r == false)
                        {
                            // Unread mail lists the rewards in white; a zero gold or skin value
                            // leaves that line empty.
                            if (mailInfo.g != 0)
                            {
                                uMailGoldText.text = mailInfo.g.ToString() + " B";
                                uMailGoldText.color = Color.white;
                            }
                            else
                                uMailGoldText.text = string.Empty;

                            if (mailInfo.s != 0)
                            {
                                uMailSkinText.text = GameConsts.Skins[mailInfo.s].SkinName.value;
                                uMailSkinText.color = Color.white;
                            }
                            else
                                uMailSkinText.text = string.Empty;
                        }
                        else
                        {
                            // Read mail shows each reward it had as received, in gray.
                            if (mailInfo.g != 0)
                            {
                                uMailGoldText.text = Strings.Recieved.value;
                                uMailGoldText.color = Color.gray;
                            }
                            else
                                uMailGoldText.text = string.Empty;

                            if (mailInfo.s != 0)
                            {
                                uMailSkinText.text = Strings.Recieved.value;
                                uMailSkinText.color = Color.gray;
                            }
                            else
                                uMailSkinText.text = string.Empty;
                        }


                        //안 읽었으면 보상지급 및 우편 읽음 처리.
                        if (mailInfo.r == false)
                        {
                            img_buffering.SetActive(true);
                            // The mail is first marked received on the server, then gold is
                            // granted, then the skin if there is one, and only then does the
                            // detail canvas open; a failure at any step just hides the buffering
                            // image.
                            GameManager.Instance.RecievedMail(key, (task2) =>
                            {
                                //read 처리 성공.
                                if (task2.IsCompleted && !task2.IsFaulted && !task2.IsCanceled)
                                {
                                    // Changes the captured mailInfo so a later click on the same
                                    // row takes the already-read path and grants nothing again.
                                    mailInfo.r = true;
                                    //gold 보상.
                                    GameManager.Instance.GetGold(mailInfo.g, (task3) =>
                                    {
                                        if (task3.IsCompleted)
                                        {
                                            //skin 보상.

                                            if (mailInfo.s != 0)
                                            {
                                                GameManager.Instance.GetFreeSkin(mailInfo.s, task4 =>
                                                    {
                                                        if (task4.IsCompleted)
                                                        {
                                                            //최종 열림.
                                                            img_buffering.SetActive(false);
                                                            uMailCanvas.SetActive(true);
                                                        }
                                                        else
                                                            img_buffering.SetActive(false);
                                                    });
                                            }
                                            else
                                            {
                                                //최종 열림.
                                                img_buffering.SetActive(false);
                                                uMailCanvas.SetActive(true);
                                            }
                                        }
                                        else
                                            img_buffering.SetActive(false);
                                    });
                                }
                                else
                                    img_buffering.SetActive(false);
                            });
                        }
                        else//이미 읽은 우편.
                            uMailCanvas.SetActive(true);
                    });

                }

                // Example: two unread mails out of five read "2/5".
                uMailCountText.text = unreadCount.ToString() + "/" + pList.Count.ToString();

                uPostBoxCanvas.SetActive(true);
                img_buffering.SetActive(false);
            }
            else
                img_buffering.SetActive(false);
        });
    }

    /// <summary>
    /// Deletes the mail last opened in the detail view, then reloads the whole mailbox so the list
    /// and counts match the server.
    /// </summary>
    public void OnDeleteMail()
    {
        GameManager.Instance.DeleteMail(curEmailKey, task =>
        {
            if (task.IsCompleted)
            {
                //데이터 갱신.
                OnLoadPostBox();
            }
        });
    }

    /// <summary>
    /// Flips the music flag and redraws its label from the flag's new value; SoundOn below does the
    /// same for sound.
    /// </summary>
    public void MusicOn()
    {
        SoundManager.Instance.MusicOn(!SoundManager.Instance.IsMusicOn);
        uMusicOn.text = SoundManager.Instance.IsMusicOn ? Strings.On.value : Strings.Off.value;
        uMusicOn.color = SoundManager.Instance.IsMusicOn ? Color.white : Color.gray;
    }

    public void SoundOn()
    {
        SoundManager.Instance.SoundOn(!SoundManager.Instance.IsSoundOn);
        uSoundOn.text = SoundManager.Instance.IsSoundOn ? Strings.On.value : Strings.Off.value;
        uSoundOn.color = SoundManager.Instance.IsSoundOn ? Color.white : Color.gray;
    }

    /// <summary>
    /// Opens the external page in the system browser.
    /// </summary>
    public void GoToFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }

    /// <summary>
    /// Signs out before returning to the auth screen.
    /// </summary>
    public void SignOut()
    {
        GameManager.Instance.SignOut();
        GameManager.Instance.GoToAuth();
    }

    /// <summary>
    /// Uses the dropdown index to pick from Strings.Languages, then reruns SetUI so the texts
    /// switch.
    /// </summary>
    public void SetLanguage()
    {
        GameManager.Instance.SetLanguage(Strings.Languages[uLanguage.value]);
        SetUI();
    }

    /// <summary>
    /// While waiting, the finding overlay is shown and the main buttons are locked, so no second
    /// search or scene change can start.
    /// </summary>
    private void WaitingFindMatch(bool waiting)
    {
        uFindingMatch.SetActive(waiting);
        uSinglePlayBtn.interactable = !waiting;
        uMultiPlayBtn.interactable = !waiting;
        uShopBtn.interactable = !waiting;
        uLogoutBtn.interactable = !waiting;
    }

    /// <summary>
    /// Each call widens the search by one step, up to 3. If a room is found, it joins it; otherwise
    /// this client waits as host.
    /// </summary>
    public void OnMultiPlay()
    {
        ++matchTry;
        if (matchTry > 3)
            matchTry = 3;

        WaitingFindMatch(true);
        // Cancel stays locked until WaitVisitor has finished registering, so OnCancelFindMatch and
        // Update do nothing while the query is still running.
        uCancelMatchBtn.interactable = false;
        GameManager.Instance.FindMatch(100 * matchTry, task =>
        {
            //Match가 됨..
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                // A null raw JSON value means no room is in range, which leads to the host branch
                // below.
                if (task.Result.GetRawJsonValue() != null)
                {
                    Debug.Log("적절한 상대가 있음");
                    //Match된 상대
                    KeyValuePair<string, object> pair = ((Dictionary<string, object>)task.Result.Value).ToList()[0];
                    Debug.Log(pair.Key);
                    // Only the first matching room is used; its host entry holds the host's user
                    // data.
                    Dictionary<string, System.Object> v = (Dictionary<string, System.Object>)((Dictionary<string, System.Object>)pair.Value)["host"];//상대의 유저 정보.

                    // A room hosted by this same user is skipped: matchTry is lowered first, so
                    // the retry searches the same range again.
                    if (GameManager.Instance.Me.UserName == User.GetUserFromDictionary(v).UserName)//자기 자신인 경우
                    {//재탐색
                        --matchTry;
                        OnMultiPlay();
                    }
                    else//자기 자신이 아닌 경우, Room ID를 찾아갑니다.
                    {
                        // Joins the found room, passing its key and host data; success starts the
                        // delayed scene change, failure unlocks the menu.
                        GameManager.Instance.MakeRoom(
                            pair.Key,
                            ((Dictionary<string, System.Object>)pair.Value)["host"],
                            (taskInner) =>
                            {
                                if (taskInner.IsCompleted && !taskInner.IsFaulted && !taskInner.IsCanceled)
                                    OnMatchComplete();
                                else
                                    WaitingFindMatch(false);
                            }
                        );
                    }
                }
                else
                {
                    //Match 된 상대가 없음 -> 내가 host가 됨.
                    GameManager.Instance.WaitVisitor(VisitorExist, (task2) =>
                    {
                        // Once this client waits as host, cancelling becomes possible and the
                        // Update timeout can run.
                        if (task2.IsCompleted)
                            uCancelMatchBtn.interactable = true;
                    });
                }
            }
            else
                WaitingFindMatch(false);
        });
    }


    /// <summary>
    /// Runs MatchComplete as a coroutine so the 5 second wait does not block the frame.
    /// </summary>
    private void OnMatchComplete()
    {
        StartCoroutine(MatchComplete());
    }

    private IEnumerator MatchComplete()
    {
        // Waits five seconds with the finding overlay still up before GameManager moves on.
        yield return new WaitForSeconds(5);
        GameManager.Instance.MatchComplete();//씬 건너뜀.
    }

    /// <summary>
    /// Called when a visitor enters this host's room; locking cancel stops both the player and
    /// Update's 30 second timeout from tearing the room down.
    /// </summary>
    private void VisitorExist(object sender, ChildChangedEventArgs e)
    {//WaitVisitor 리스너
        uCancelMatchBtn.interactable = false;
    }

    /// <summary>
    /// Does nothing unless this client is waiting as host with no visitor.
    /// </summary>
    public void OnCancelFindMatch()
    {
        //Client 입장에서의 검색 중단.
        if (!uCancelMatchBtn.interactable) return;

        // Zeroing matchTry stops Update's timer, and the next OnMultiPlay starts again at range
        // 100.
        matchTry = 0;
        matchTimer = 0;
        img_buffering.SetActive(true);
        GameManager.Instance.RemoveWaiting(VisitorExist, (task) =>
        {
            if (task.IsCompleted)
            {
                img_buffering.SetActive(false);
                WaitingFindMatch(false);
            }
        });
    }

    public void GoToShop()
    {
        GameManager.Instance.GoToShop();
    }

    /// <summary>
    /// Leaving the app mid-search cancels the wait, but only in the host state that
    /// OnCancelFindMatch accepts.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause && uFindingMatch.activeInHierarchy)
            OnCancelFindMatch();
    }

    /// <summary>
    /// Same cancel on quit, so a waiting entry is removed when the finding overlay is active.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (uFindingMatch.activeInHierarchy)
            OnCancelFindMatch();
    }
}
