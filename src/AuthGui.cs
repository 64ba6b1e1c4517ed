/*
 * Runs the sign-in scene. Start checks network reachability, then asks GameManager for the
 * maintenance flag, and only when maintenance is off goes on to compare the app version. Along the
 * way it fills the UI labels from localized Strings and restores remembered credentials from
 * ObscuredPrefs. Button handlers sign in, check and register new accounts, send password-reset
 * emails, quit, retry or open the store. The shared img_buffering spinner is shown before each
 * remote call and hidden inside that call's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;

using UnityEngine.Networking;

using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Attribute whose constructor takes a Type and stores nothing, so applying it adds only metadata.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}

/// <summary>
/// Scene controller whose public handlers are meant to be wired to UI buttons and fields; its
/// fields are UI references set in the inspector.
/// </summary>
public class AuthGui : MonoBehaviour
{
    /// <summary>
    /// sign in *
    /// </summary>
    [Header("Sign in")]
    public GameObject signin_Canvas;
    public InputField email_Input;

    public InputField password_Input;
    public Toggle rememberMe_toggle;
    public Text rememberMe_Text;
    public Text signinText;
    public Text signupText;

    /// <summary>
    /// register *
    /// </summary>
    [Header("Create Account")]
    public GameObject create_Canvas;
    public InputField create_Email_Input;

    public InputField create_Password_Input;
    public InputField create_Password_Input_re;
    public InputField nickname_Input;

    public Text create_ErrorMsg;

    /// <summary>
    /// check network *
    /// </summary>
    [Header("Check Network")]
    public GameObject checkNetworkCanvas;
    public GameObject youNeedUpdateCanvas;
    public Text checkNetworkText;
    public Text retryText;
    public Text quitText, youNeedUpdateText, updateText, updateQuitText;


    /// <summary>
    /// maintenance *
    /// </summary>
    [Header("Maintenance")]
    public GameObject checkMaintenanceCanvas;
    public Text maintenanceText, maintenanceQuitText;

    /// <summary>
    /// forget password *
    /// </summary>
    [Header("Forget Password")]
    public Text forgetPasswordText;
    public Text fpEnterEmailText;
    public Text fpSendText, fpQuitText;
    public InputField fpEmailInput;
    public GameObject forgetPasswordCanvas;

    /// <summary>
    /// loading screen *
    /// </summary>
    [Header("Loading Screen")]
    public GameObject img_buffering;

    // Start is called before the first frame update
    void Start()
    {
        // With no connection only the network canvas is shown, and neither the maintenance check
        // nor any label text below is set.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            checkNetworkCanvas.SetActive(true);
            Debug.Log("Error. Check internet connection!");
        }
        else
        {
            // Starts the async chain maintenance, then version; the assignments below run at once
            // without waiting for it.
            CheckMaintenance();

            // Remembered ID and password default to empty when never saved; OnLogin writes them
            // after a successful sign-in.
            email_Input.text = ObscuredPrefs.GetString(Strings.PrefsKey_Remember_ID, string.Empty);
            password_Input.text = ObscuredPrefs.GetString(Strings.PrefsKey_Remember_Password, string.Empty);
            rememberMe_toggle.isOn = ObscuredPrefs.GetBool(Strings.PrefsKey_RememberMe, false);

            rememberMe_Text.text = Strings.RememberMe.value;

            //Network recon
            checkNetworkText.text = Strings.CheckNetwork.value;
            retryText.text = Strings.Retry.value;
            quitText.text = Strings.Quit.value;

            //youNeedUpdate
            youNeedUpdateText.text = Strings.GoToStoreForUpdate.value;
            updateText.text = Strings.Update.value;
            updateQuitText.text = Strings.Quit.value;

            maintenanceQuitText.text = Strings.Quit.value;

            signinText.text = Strings.SignIn.value;
            signupText.text = Strings.SignUp.value;
            forgetPasswordText.text = Strings.ForgetPassword.value;

            fpEnterEmailText.text = Strings.EnterEmail.value;
            fpSendText.text = Strings.Send.value;
            fpQuitText.text = Strings.Cancel.value;
        }
    }

    private void Update()
    {
       
    }

    private void CheckVersion()
    {
        img_buffering.SetActive(true);
        // The remote value is cast to string and compared for exact equality, so any difference,
        // older or newer, shows the update canvas: "1.0.2" against "1.0.10" counts as a mismatch.
        GameManager.Instance.CheckAppVersion(task =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                
                if(Application.version != (string)task.Result.Value) youNeedUpdateCanvas.SetActive(true);

                img_buffering.SetActive(false);
            }
        });
    }

    private void CheckMaintenance()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.CheckMaintenance(task =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                // The result value is expected to be a dictionary with keys "Value" and "Message";
                // Convert.ToBoolean accepts either a bool or a "true"/"false" string.
                var openNotice = (Dictionary<string, object>)task.Result.Value;

                if (Convert.ToBoolean(openNotice["Value"]))
                {
                    maintenanceText.text = (string)openNotice["Message"];
                    checkMaintenanceCanvas.SetActive(true);
                }
                else
                {
                    // The version check is reached only here, so during maintenance the update
                    // canvas is never shown.
                    CheckVersion();
                }
                img_buffering.SetActive(false);
            }
        });
    }

    #region Remember Me
    //Setting for RememberMe
    public void OnRememberMe()
    {
        ObscuredPrefs.SetBool(Strings.PrefsKey_RememberMe, rememberMe_toggle.isOn);
    }
    #endregion

    #region Log In
    public void OnLogin()
    {
        img_buffering.SetActive(true);
        // The sign-in callback reads the input fields again, so it stores whatever they hold when
        // it runs.
        GameManager.Instance.SigninWithEmail(email_Input.text, password_Input.text, task =>
        {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted)
            {
                // With remember-me off only the password is cleared; the stored ID is kept and
                // still prefills the email field next time.
                if (rememberMe_toggle.isOn)
                {
                    ObscuredPrefs.SetString(Strings.PrefsKey_Remember_ID, email_Input.text);
                    ObscuredPrefs.SetString(Strings.PrefsKey_Remember_Password, password_Input.text);
                }
                else ObscuredPrefs.SetString(Strings.PrefsKey_Remember_Password, string.Empty);

                // On success the spinner is left on while the user is initialized.
                GameManager.Instance.InitializeMyUser();
            }
            else img_buffering.SetActive(false);
        });
    }
    #endregion

    #region Create Account
    /// <summary>
    /// erase white space at both end of nickname
    /// </summary>
    public void OnCompleteEnterNickname()
    {
        nickname_Input.text = nickname_Input.text.Trim();
    }

    public void OnCreateAccount()
    {
        //Check email format
        bool isEmailFormat = Regex.IsMatch(create_Email_Input.text, @"[a-zA-Z.0-9]+@\w+.\w+");

        //Check password
        bool isPasswordFormat = Regex.IsMatch(create_Password_Input.text, @"\w+")
                && !(6 > create_Password_Input.text.Length);

        //Initial error message
        if (!isEmailFormat)
        {
            // The checks run in order and only the first failure's message is shown; an invalid
            // email clears just the email field.
            create_Email_Input.text = string.Empty;
            create_ErrorMsg.text = Strings.ErrorMsg.InvalidEmail.value;
        }
        else if (!isPasswordFormat)
        {
            create_Password_Input.text = string.Empty;
            create_Password_Input_re.text = string.Empty;
            create_ErrorMsg.text = Strings.ErrorMsg.InvalidatePassword.value;
        }
        else if (create_Password_Input.text != create_Password_Input_re.text)
        {
            create_ErrorMsg.text = Strings.ErrorMsg.PasswordNotMatch.value;
            // On a mismatch only the confirmation field is cleared, so the user retypes just that
            // one.
            create_Password_Input_re.text = string.Empty;
        }
        else if (nickname_Input.text == string.Empty) create_ErrorMsg.text = Strings.ErrorMsg.EnterNickname.value;
        else
        {
            //Check invalidate words
            string inputStr = nickname_Input.text.ToLower().Replace(" ", string.Empty);

            // The check runs on lowercased text with spaces removed, so "G M" and "xGmx" are both
            // rejected.
            if (inputStr.Contains("gm")) create_ErrorMsg.text = Strings.ErrorMsg.DoNotUseGM.value;
            else
            {
                // Each slang entry is matched as a substring of the lowercased, space-stripped
                // nickname, so an entry containing uppercase letters can never match.
                foreach (var slang in Strings.SlangList)
                {
                    if (inputStr.Contains(slang))
                    {
                        create_ErrorMsg.text = Strings.ErrorMsg.DoNotUseSlang.value;
                        return;
                    }
                }

                // The length is measured on the trimmed-only nickname, inner spaces included: 16
                // characters pass and 17 are rejected.
                if (nickname_Input.text.Length > 16)
                {
                    create_ErrorMsg.text = Strings.ErrorMsg.InvalidNickname.value;
                    nickname_Input.text = string.Empty;
                }
                else
                {
                    //Nickname requird unique
                    img_buffering.SetActive(true);
                    // Uniqueness is checked remotely before any account is created; on success the
                    // spinner stays on into CreateAccount.
                    GameManager.Instance.CheckNicknameExist(nickname_Input.text, task =>
                    {
                        if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                        { 
                            // Null raw JSON means no record exists for that nickname, so sign-up
                            // goes ahead.
                            if (task.Result.GetRawJsonValue() == null) CreateAccount();
                            else
                            {
                                create_ErrorMsg.text = Strings.ErrorMsg.NicknameExistAlready.value;
                                nickname_Input.text = string.Empty;
                                img_buffering.SetActive(false);
                            }
                        }
                        else img_buffering.SetActive(false);
                    });
                }
            }
        }
    }

    private void CreateAccount()
    {
        // Sign-up, display-name update and database registration run in sequence, each started
        // only from the previous step's success.
        GameManager.Instance.SignupWithEmail(create_Email_Input.text, create_Password_Input.text, task =>
        {
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted)
            {
                UserProfile profile = new UserProfile();
                // The nickname is read from the field at callback time, not at validation time.
                profile.DisplayName = nickname_Input.text;

                // ContinueWithOnMainThread is used because the continuation touches Unity UI
                // objects, which must stay on the main thread.
                task.Result.UpdateUserProfileAsync(profile).ContinueWithOnMainThread(task2 =>
                {
                    if (task2.IsCompleted && !task2.IsFaulted && !task2.IsCanceled)
                    {
                        //Add user info to Database
                        GameManager.Instance.RegisterUser(task.Result.UserId, nickname_Input.text, task3 =>
                        {
                            if (task3.IsCompleted && !task3.IsFaulted && !task3.IsCanceled)
                            {
                                // Runs only after all three steps succeed.
                                OnCompleteSignUp();
                                img_buffering.SetActive(false);
                            }
                        });
                    }
                });
            }
            else
            {
                // The sign-up exception's message is shown to the user as is.
                OnFailedSignUp(task.Exception.Message);
                img_buffering.SetActive(false);
            }
        });
    }

    private void OnCompleteSignUp()
    {
        // Credentials are copied into the sign-in fields before the create fields are cleared
        // below; swapping the order would copy empty strings.
        email_Input.text = create_Email_Input.text;
        password_Input.text = create_Password_Input.text;

        create_Canvas.SetActive(false);
        signin_Canvas.SetActive(true);

        create_Email_Input.text = string.Empty;
        create_Password_Input.text = string.Empty;
        create_Password_Input_re.text = string.Empty;
        nickname_Input.text = string.Empty;
        create_ErrorMsg.text = string.Empty;
    }
    #endregion

    /// <summary>
    /// Writes the message straight into the create-account error label.
    /// </summary>
    private void OnFailedSignUp(string msg)
    {
        create_ErrorMsg.text = msg;
    }

    public void OnSendEmailForPassword()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.SendEmailForPassword(fpEmailInput.text, task =>
        {
            // Task.IsCompleted is also true for faulted and canceled tasks, so the canvas closes
            // whatever the result.
            if (task.IsCompleted)
            {
                forgetPasswordCanvas.SetActive(false);
                img_buffering.SetActive(false);
            }
        });
    }

    public void OnQuit()
    {
        Application.Quit();
    }

    public void OnRetry()
    {
        // Retrying hands control to GameManager's auth navigation instead of re-running Start's
        // checks here.
        GameManager.Instance.GoToAuth();
    }

    public void GoToStore()
    {
        // Opens the store page so the user can install the version that CheckVersion asked for.
        Application.OpenURL(Strings.PlayStoreURL);
    }
}
