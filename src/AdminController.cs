/*
 * Drives an admin screen that reads and writes server-side game settings and user records through
 * GameManager.Instance. Start shows the buffering image, reads the maintenance record, and only
 * after that read succeeds reads the app version, so the version field is filled after the
 * maintenance fields. Button handlers push notices, maintenance state and versions, send mail, and
 * look up or edit one user. SendPost, FindUser and SetUser show img_buffering before their request
 * and hide it in the callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;

public class AdminController : MonoBehaviour
{
    [SerializeField]
    public InputField noticeInput;
    [SerializeField]
    public InputField versionInput;
    [SerializeField]
    public InputField maintenanceMessage;

    [SerializeField]
    public Toggle maintenance;

    [SerializeField]
    public InputField postUserName;
    [SerializeField]
    public InputField postMessage;
    [SerializeField]
    public InputField postSkin;
    [SerializeField]
    public InputField postGold;

    [SerializeField]
    public InputField setUserName;
    [SerializeField]
    public InputField setProperty;
    [SerializeField]
    public InputField setValue;

    [SerializeField]
    public Text userInfoText;

    [SerializeField]
    public GameObject img_buffering;

    // Start is called before the first frame update
    void Start()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.CheckMaintenance((Task<DataSnapshot> task) =>
        {
            if(task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                // The maintenance snapshot is read as a dictionary whose "Value" entry is
                // converted to bool and whose "Message" entry is cast to string.
                maintenance.isOn = Convert.ToBoolean(((Dictionary<string,object>)task.Result.Value)["Value"]);
                maintenanceMessage.text = (string)((Dictionary<string, object>)task.Result.Value)["Message"];
                GameManager.Instance.CheckAppVersion((Task<DataSnapshot> task2) =>
                {
                    if (task2.IsCompleted && !task2.IsFaulted && !task2.IsCanceled)
                    {
                        versionInput.text = (string)(task2.Result.Value);
                        img_buffering.SetActive(false);
                    }
                });
            }
            else
                img_buffering.SetActive(false);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InputNotice()
    {
        GameManager.Instance.SetNotice(noticeInput.text);
    }

    public void SetMaintenance()
    {
        GameManager.Instance.SetMaintenance(maintenance.isOn, maintenanceMessage.text);
    }

    public void SetVersion()
    {
        // Version changes and the clear call go through only while the maintenance toggle on this
        // screen is on; the toggle's local state is checked, not the server value.
        if (!maintenance.isOn)
            return;

        GameManager.Instance.SetVersion(versionInput.text);
    }

    public void ClearRemainData()
    {
        if (!maintenance.isOn)
            return;
        GameManager.Instance.ClearRemainData();
    }

    public void SignOut()
    {
        GameManager.Instance.SignOut();
        GameManager.Instance.GoToAuth();
    }

    public void SendPost()
    {
        // Skin and gold are parsed with Convert.ToInt32, so empty or non-numeric text throws here,
        // before the buffering image is shown and before anything is sent.
        PostBox postBox = new PostBox("GM운영자",postMessage.text,Convert.ToInt32(postSkin.text), Convert.ToInt32(postGold.text),false);
        img_buffering.SetActive(true);
        GameManager.Instance.SendMailToUser(postUserName.text, postBox, (Task task) =>
        {
            // Task.IsCompleted is also true for faulted or canceled tasks, so the form is cleared
            // and reset to "0" whatever the outcome.
            if (task.IsCompleted)
            {
                postUserName.text = string.Empty;
                postMessage.text = string.Empty;
                postSkin.text = "0";
                postGold.text = "0";
                img_buffering.SetActive(false);
            }
        });
    }

    public void FindUser()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.FindUser(setUserName.text, (Task<DataSnapshot> task) =>
        {
            // A null raw JSON value means no user matched the name, and the buffering image is
            // just hidden.
            if(task.IsCompleted && !task.IsFaulted && !task.IsCanceled && task.Result.GetRawJsonValue() != null)
            {
                Debug.Log(task.Result.GetRawJsonValue());
                // The user Id is taken as the first key of the raw JSON: for {"abc":{...}} the
                // split gives {"abc", and Substring(2, 6 - 3) drops the brace and both quotes,
                // leaving abc.
                string Id = task.Result.GetRawJsonValue().Split(':')[0];
                Id = Id.Substring(2, Id.Length - 3);

                // The snapshot value is a dictionary keyed by that Id, whose entry holds the
                // fields passed to User.GetUserFromDictionary.
                var userDictionary = (Dictionary<string, object>)((Dictionary<string, object>)task.Result.Value)[Id];
                User user = User.GetUserFromDictionary(userDictionary);
                userInfoText.text = JsonUtility.ToJson(user);
                img_buffering.SetActive(false);
            }
            else
                img_buffering.SetActive(false);
        });
    }

    public void SetUser()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.FindUser(setUserName.text, (Task<DataSnapshot> task) =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled && task.Result.GetRawJsonValue() != null)
            {
                Debug.Log(task.Result.GetRawJsonValue());
                string Id = task.Result.GetRawJsonValue().Split(':')[0];
                Id = Id.Substring(2, Id.Length - 3);

                var userDictionary = (Dictionary<string, object>)((Dictionary<string, object>)task.Result.Value)[Id];
                User user = User.GetUserFromDictionary(userDictionary);
                // Same lookup and Id extraction as FindUser; one property is changed from the raw
                // text fields, then the whole user object is written back under the same Id.
                user.SetProperty(setProperty.text, setValue.text);

                GameManager.Instance.UpdateUser(Id, user,(Task task2) =>
                {
                    if (task2.IsCompleted)
                    {
                        img_buffering.SetActive(false);
                    }
                });
            }
            else
                img_buffering.SetActive(false);
        });
    }
}
