/*
 * Keeps one persistent GameManager across scenes that wraps Firebase Auth and Realtime Database
 * for sign-in, the player's profile, the shop, mail, the leaderboard, matchmaking and admin
 * controls. Most public methods build a database path, start an async read or write, and hand the
 * finished task to the caller's callback on the main thread. The field `me` holds the local copy
 * of the player's record: shop and penalty methods change it first and then write the whole record
 * back, so InitializeMyUser must have filled it before they run. Matchmaking shares `roomKey` and
 * `isHost` between the `waitings` and `playings` nodes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour {

    static protected GameManager sInstance = null;
	private FirebaseAuth auth;

	private User me;
	private Credential FBcredential;
	private Credential Gcredential;

	private DatabaseReference reference;
	private DatabaseReference waitings;
	private DatabaseReference playings;

	private string roomKey;
	private User opponent;
	private bool isHost;
	private bool customMatch;

    public Text noticeText;
    public GameObject noticeBoard;

    private SystemLanguage language;
    public SystemLanguage Language
    {
        get { return language; }
    }

    public User Me {
		get {
			return me;
		}
	}

	void OnApplicationQuit(){
	}

	void OnApplicationPause(bool pause){
	}
	/// <summary>
	/// Marks this object to survive scene loads, then destroys it again if another GameManager
	/// already serves as Instance, so only the first one keeps its listeners.
	/// </summary>
	void Awake () {

		DontDestroyOnLoad (gameObject);

		if (this != Instance) {
			Destroy (gameObject);
			return;
		}

		FirebaseEditorExtensions.SetEditorDatabaseUrl (FirebaseApp.DefaultInstance, "https://game-database.example/");
		auth = FirebaseAuth.DefaultInstance;
		auth.StateChanged += AuthStateChanged;

		reference = FirebaseDatabase.DefaultInstance.RootReference;
		waitings = reference.Child ("waitings");
		playings = reference.Child ("playings");

		// Restores the saved language; if none is saved, uses the device language when
		// Strings.Languages supports it, else Strings.DefaultLanguage.
		language = (SystemLanguage)ObscuredPrefs.GetInt (Strings.PrefsKey_Language,
            Strings.Languages.Contains(Application.systemLanguage) ? (int)Application.systemLanguage : (int)Strings.DefaultLanguage);
    }

	/// <summary>
	/// In the MultiPlay scene, quitting waits until the next scene finishes loading, so a running
	/// match first moves to another scene.
	/// </summary>
	void QuitForMaintenance(){
		if (SceneManager.GetActiveScene ().name == "MultiPlay") {
			SceneManager.sceneLoaded +=(arg0, arg1) => {
				Application.Quit();
			};	
		} else {
			Application.Quit();
		}
	}
	/// <summary>
	/// Lazily finds the scene's GameManager and caches it; returns null when none exists.
	/// </summary>
	public static GameManager Instance{
		get{
			if( sInstance == null){
				sInstance = FindObjectOfType(typeof(GameManager)) as GameManager;

				if( sInstance == null){
					Debug.Log("Nothing");
					return null;
				}
			}
			return sInstance;
		}
	}

	public bool Authenticated {
		get {
			return auth.CurrentUser != null;
		}
	}

	/// <summary>
	/// Reads the Firebase display name, which ChangeUserName keeps in step with the stored
	/// UserName.
	/// </summary>
	public string UserName {
		get {
			return auth.CurrentUser.DisplayName;
		}
	}

    void Start() {
        reference.Child("Version").ChildChanged += VersionChanged;
        reference.Child("Maintenance").ChildChanged += MaintenanceChanged;
        // An empty notice hides the board; any other text shows it with that text.
        reference.Child("Notice").ChildChanged += (sender, e) =>
        {
            Debug.Log(e.Snapshot.Value);
            if((string)e.Snapshot.Value == string.Empty)
            {
                noticeBoard.SetActive(false);
            }
            else
            {
                noticeBoard.SetActive(true);
            }
            noticeText.text = (string)e.Snapshot.Value;
        };
    }

	/// <summary>
	/// Any change under Version quits the app, whatever the new value is.
	/// </summary>
	void VersionChanged(object sender, ChildChangedEventArgs e){
		Debug.Log (e.Snapshot.Value);
		Debug.Log ("Quit");
		QuitForMaintenance ();
	}
	void MaintenanceChanged(object sender, ChildChangedEventArgs e){
		Debug.Log (e.Snapshot.Value);
		Debug.Log ("Quit");
		// Only the Maintenance child named "Value" turning true quits; changes to Time or Message
		// are just logged.
		if (e.Snapshot.Key == "Value" && Convert.ToBoolean (e.Snapshot.Value)) {
			QuitForMaintenance ();
		}
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Saves the choice so the next Awake restores it.
    /// </summary>
    public void SetLanguage(SystemLanguage language)
    {
        this.language = language;
        ObscuredPrefs.SetInt(Strings.PrefsKey_Language, (int)language);
    }

    public void CheckAppVersion(Action<Task<DataSnapshot>> action)
    {
        reference.Child("Version").Child("Value").GetValueAsync().ContinueWithOnMainThread(action);
    }

    public void CheckMaintenance(Action<Task<DataSnapshot>> action)
    {
        reference.Child("Maintenance").GetValueAsync().ContinueWithOnMainThread(action);
    }

    private void AuthStateChanged(object sender, EventArgs eventArgs)
    {
    }

	void OnUserChanged(object sender, ChildChangedEventArgs args){
		// Passes each changed child of the player's record, as raw JSON, to `me` so the local copy
		// follows server edits.
		me.SetProperty (args.Snapshot.Key, args.Snapshot.GetRawJsonValue ());
	}

	public void CheckNicknameExist(string userName , Action<Task<DataSnapshot>> action){
		// Normalizes the name the way ChangeUserName builds CompareName, e.g. "Foo Bar" becomes
		// "foobar", so names that differ only in spaces or case match.
		reference.Child ("users").OrderByChild ("CompareName").EqualTo(userName.Replace(" ",string.Empty).ToLower())
			.GetValueAsync ().ContinueWithOnMainThread (action);
	}
		
	public void SignupWithEmail(string userEamil, string userPassword, Action<Task<FirebaseUser>> action) {
		auth.CreateUserWithEmailAndPasswordAsync(userEamil,userPassword).ContinueWithOnMainThread (action);
	}

	public void SigninWithEmail(string userEamil, string userPassword, Action<Task<FirebaseUser>> action) {
		auth.SignInWithEmailAndPasswordAsync (userEamil, userPassword).ContinueWithOnMainThread (action);
	}

	/// <summary>
	/// Loads the signed-in player's record into `me` and then picks a scene; nothing happens if the
	/// read fails.
	/// </summary>
	public void InitializeMyUser(){
		GetUser (task => {
			if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled) {
				string json = task.Result.GetRawJsonValue ();
				me = JsonUtility.FromJson<User> (json);
				reference.Child ("users").Child (auth.CurrentUser.UserId).ChildChanged += OnUserChanged;
                // The admin account goes to the Admin scene and drops the Version and Maintenance
                // listeners, so its own edits there do not quit the app.
                if(auth.CurrentUser.Email == "admin@game-admin.example")
                {
                    SceneManager.LoadScene("Admin");
                    reference.Child("Version").ChildChanged -= VersionChanged;
                    reference.Child("Maintenance").ChildChanged -= MaintenanceChanged;
                }
                else
                {
                    GoToMain();
                }
			}
		});
	}

	public void FindUser(string userName, Action<Task<DataSnapshot>> action) {
		reference.Child ("users").OrderByChild ("UserName").EqualTo(userName)
			.GetValueAsync ().ContinueWithOnMainThread (action);
	}

	/// <summary>
	/// Writes a new User built from the name, replacing anything already stored under this id.
	/// </summary>
	public void RegisterUser(string userId , string userName, Action<Task> action) {
		User user = new User(userName);
		string json = JsonUtility.ToJson (user);
		reference.Child ("users").Child (userId)
			.SetRawJsonValueAsync (json).ContinueWithOnMainThread (action);
	}

	public void UpdateUser(User user, Action<Task> action) {
		UpdateUser (auth.CurrentUser.UserId, user, action);
	}

	public void UpdateUser(string userId, User user, Action<Task> action) {
		string json = JsonUtility.ToJson (user);
		reference.Child ("users").Child (userId)
			.SetRawJsonValueAsync (json).ContinueWithOnMainThread (action);
	}

	public void UpdateChild<Type>(string property, Type value ,Action<Task> action) {
		UpdateChild<Type> (auth.CurrentUser.UserId, property, value, action);
	}

	/// <summary>
	/// Writes only one property of the record, leaving the others untouched.
	/// </summary>
	public void UpdateChild<Type>(string userId, string property, Type value ,Action<Task> action) {
		reference.Child ("users").Child (userId).Child (property)
			.SetValueAsync (value).ContinueWithOnMainThread (action);
	}

	public void GetUser(Action<Task<DataSnapshot>> action) {
		GetUser (auth.CurrentUser.UserId, action);
	}

	public void GetUser(string userId , Action<Task<DataSnapshot>> action) {
		reference.Child ("users").Child (userId).GetValueAsync ().ContinueWithOnMainThread (action);
	}

	public void GetTop100(Action<Task<DataSnapshot>> action) {
		// Values sort ascending, so the last 100 are the highest 100 scores.
		reference.Child ("Leader").OrderByValue ().LimitToLast(100).GetValueAsync ().ContinueWithOnMainThread (action);
	}

	public void GetMyRank(Action<Task<DataSnapshot>> action) {
		// Returns every leaderboard entry scoring at least the player's LP, including the player's
		// own entry once reported.
		reference.Child ("Leader").OrderByValue ().StartAt(me.LP).GetValueAsync ().ContinueWithOnMainThread (action);
	}

	public void GetWholeUsers(Action<Task<DataSnapshot>> action) {
		reference.Child ("Leader").GetValueAsync ().ContinueWithOnMainThread (action);
	}

	public void ReportScore() {
		// Players need at least 10 games (wins plus losses) before they appear on the leaderboard,
		// which is keyed by user name.
		if (me.Win + me.Lose < 10) {
			return;
		}
		reference.Child ("Leader").Child (me.UserName).SetValueAsync (me.LP);
	}

	public void BuySkin(int skinNumber, Action<Task> action){
		// An owned skin returns at once and the callback is not called.
		if (me.SkinList.Contains (skinNumber)) {
			return;
		}
		// Skin 4 buys a set: one set price grants skins 4 to 9.
		if (skinNumber == 4) {
			me.Gold -= GameConsts.CottontailTeemoSet.Cost;
			me.SkinList.Add (4);
			me.SkinList.Add (5);
			me.SkinList.Add (6);
			me.SkinList.Add (7);
			me.SkinList.Add (8);
			me.SkinList.Add (9);
		} else {
			me.Gold -= GameConsts.Skins [skinNumber].Cost;
			me.SkinList.Add (skinNumber);
		}
		me.EquipedSkin = skinNumber;
		UpdateUser (me,action);
	}

	public void GetFreeSkin(int skinNumber, Action<Task> action){
		// An already owned free skin is turned into its price in gold instead; the equipped skin
		// is kept.
		if (me.SkinList.Contains (skinNumber)) {
			me.Gold += GameConsts.Skins [skinNumber].Cost;
		} else {
			me.SkinList.Add (skinNumber);
			me.EquipedSkin = skinNumber;
		}
		UpdateUser (me,action);
	}
	public void GetHiddenSkin (Action<Task> action){
		if (me.SkinList.Contains (17)) {
			return;
		}
		me.SkinList.Add (17);
		me.EquipedSkin = 17;
		UpdateUser (me, action);
	}

	public void ChangeUserName(string newName, Action<Task> action) {
		// Three steps run in order: remove the leaderboard entry under the old name, save the
		// renamed record, then set the auth display name. A failure at any step hands that step's
		// task to `action` and stops.
		reference.Child ("Leader").Child (me.UserName).RemoveValueAsync ().ContinueWithOnMainThread(task => {
			if(task.IsCompleted && !task.IsFaulted && !task.IsCanceled) {
				me.UserName = newName;
				me.CompareName = newName.Replace (" ", string.Empty).ToLower ();
				me.Gold -= GameConsts.ChangeUserNameCost;
				UpdateUser(me,task2 => {
					if(task2.IsCompleted && !task2.IsFaulted && !task2.IsCanceled) {
						UserProfile up = new UserProfile();
						up.DisplayName = newName;
						auth.CurrentUser.UpdateUserProfileAsync(up).ContinueWithOnMainThread(action);
					}
					else action(task2);
				});
			}
			else action(task);
		});
	}

	public void RemoveBanner(Action<Task> action) {
		me.Gold -= GameConsts.RemoveAdsCost;
		me.RemoveAds = true;
		UpdateUser (me,action);
	}
	public void GetGold(int gold,Action<Task> action){
		me.Gold += gold;
		UpdateUser (me,action);
	}

	/// <summary>
	/// Mail is stored under the player's user name, so a rename moves the mailbox to a new path.
	/// </summary>
	public void LoadPostBox(Action<Task<DataSnapshot>> action) {
		reference.Child ("PostBox").Child (me.UserName).GetValueAsync ().ContinueWithOnMainThread (action);
	}

	public void RecievedMail(string mailKey, Action<Task> action) {
		reference.Child ("PostBox").Child (me.UserName).Child (mailKey).Child ("r").SetValueAsync (true).ContinueWithOnMainThread (action);	
	}

	public void DeleteMail(string mailKey, Action<Task> action) {
		reference.Child ("PostBox").Child (me.UserName).Child (mailKey).RemoveValueAsync ().ContinueWithOnMainThread (action);	
	}

	public void SendEmailForPassword(string email, Action<Task> action) {
		auth.SendPasswordResetEmailAsync(email).ContinueWithOnMainThread(action);
	}

	public void SignOut() {
		auth.SignOut ();
	}

	/// <summary>
	/// Looks for rooms left from an earlier session in which this player is still host or visitor.
	/// For each found, the player's slot is removed and the player gets PenaltyLP and one loss. The
	/// two queries run independently, so both can apply.
	/// </summary>
	public void SearchRemainData (){
		playings.OrderByChild ("host/CompareName").EqualTo(me.CompareName)
			.GetValueAsync ().ContinueWithOnMainThread (task => {
				if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled && task.Result.Value != null) {
					// The raw JSON begins with the room key, e.g. {"-Nabc":{... splits to
					// {"-Nabc", and Substring(2, Length - 3) strips {" and the closing quote,
					// leaving -Nabc.
					string hostKey = (task.Result.GetRawJsonValue ().Split (':')) [0];
					playings.Child (hostKey.Substring (2, hostKey.Length - 3))
						.Child ("host").RemoveValueAsync ();
					me.LP += GameConsts.PenaltyLP;
					me.Lose++;
					UpdateUser (me, task2 => {
					});
				}
			});
		
		playings.OrderByChild ("visitor/CompareName").EqualTo(me.CompareName)
			.GetValueAsync ().ContinueWithOnMainThread (task => {
				if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled && task.Result.Value != null) {
					string hostKey = (task.Result.GetRawJsonValue ().Split (':')) [0];
					playings.Child (hostKey.Substring (2, hostKey.Length - 3))
						.Child ("visitor").RemoveValueAsync ();
					me.LP += GameConsts.PenaltyLP;
					me.Lose++;
					UpdateUser (me, task2 => {
					});
				}
			});
	}

	public void FindMatch(int range, Action<Task<DataSnapshot>> action) {
		// At 2500 LP or more the search has no upper bound, e.g. range 100 looks from 2400 up;
		// below that it is LP ± range, e.g. 1200 and 100 give 1100 to 1300. Only the first match
		// comes back.
		if (me.LP >= 2500) {
			waitings.OrderByChild ("host/LP").StartAt (2500 - range).LimitToFirst(1)
				.GetValueAsync ().ContinueWithOnMainThread (action);
		} else {
			waitings.OrderByChild ("host/LP").StartAt (me.LP - range).EndAt(me.LP + range).LimitToFirst(1)
				.GetValueAsync ().ContinueWithOnMainThread (action);
		}
	}

	/// <summary>
	/// Posts the player as host of a new waiting room. A joiner's MakeRoom then removes the waiting
	/// entry, which fires VisitorExist, and writes the playing room, which fires GetVisitor.
	/// </summary>
	public void WaitVisitor(EventHandler<ChildChangedEventArgs> VisitorExist, Action<Task> action) {
		roomKey = waitings.Push ().Key;
		waitings.Child (roomKey).Child("host").SetRawJsonValueAsync (JsonUtility.ToJson (me)).ContinueWithOnMainThread (action);

		playings.Child (roomKey).ChildAdded += GetVisitor;
		waitings.Child (roomKey).ChildRemoved += VisitorExist;
	}

	/// <summary>
	/// Must get the same VisitorExist handler that WaitVisitor received, or it stays subscribed.
	/// </summary>
	public void RemoveWaiting(EventHandler<ChildChangedEventArgs> VisitorExist, Action<Task> action) {
		playings.Child (roomKey).ChildAdded -= GetVisitor;
		waitings.Child (roomKey).ChildRemoved -= VisitorExist;

		waitings.Child (roomKey).RemoveValueAsync ().ContinueWithOnMainThread (action);
	}
		

	/// <summary>
	/// Joiner side: removes the waiting entry, copies the host data into the playing room, then
	/// adds itself as visitor.
	/// </summary>
	public void MakeRoom(string roomKey, System.Object hostInfo, Action<Task> action) {
		this.roomKey = roomKey;
		waitings.Child (roomKey).RemoveValueAsync ().ContinueWithOnMainThread (task => {
			if (task.IsCompleted) {
				playings.Child(roomKey).Child("host").SetValueAsync (hostInfo).ContinueWithOnMainThread(task2 => {
					isHost = false;
					playings.Child (roomKey).Child ("visitor").SetRawJsonValueAsync (JsonUtility.ToJson (me))
						.ContinueWithOnMainThread(action);
				});
			}
		});
	}

	/// <summary>
	/// Unsubscribes itself so it runs once per room, then tells the object tagged GameController
	/// that a match formed.
	/// </summary>
	void GetVisitor(object sender, ChildChangedEventArgs e){
		playings.Child (roomKey).ChildAdded -= GetVisitor;
		isHost = true;
		GameObject.FindWithTag("GameController").SendMessage ("OnMatchComplete");
	}

	/// <summary>
	/// The host reads the visitor as its opponent. A joiner checks that the visitor slot holds its
	/// own name: if so it reads the host as its opponent, otherwise it sends OnMultiPlay to the
	/// GameController object.
	/// </summary>
	public void MatchComplete () {
		if (isHost) {
			playings.Child (roomKey).Child ("visitor").GetValueAsync ().ContinueWithOnMainThread (task => {
				if(task.IsCompleted && !task.IsCanceled && !task.IsFaulted){
					opponent = JsonUtility.FromJson<User> (task.Result.GetRawJsonValue());
					GoToMultiPlay();
				}
			});
		} else {
			playings.Child (roomKey).Child ("visitor").GetValueAsync ().ContinueWithOnMainThread (task => {
				if(task.IsCompleted && !task.IsCanceled && !task.IsFaulted){
					if (JsonUtility.FromJson<User> (task.Result.GetRawJsonValue()).UserName != me.UserName) {
						GameObject.FindWithTag("GameController").SendMessage ("OnMultiPlay");
					} else {
						playings.Child (roomKey).Child ("host").GetValueAsync ().ContinueWithOnMainThread (task2 => {
							if(task2.IsCompleted && !task2.IsCanceled && !task2.IsFaulted){
								opponent = JsonUtility.FromJson<User> (task2.Result.GetRawJsonValue());
								GoToMultiPlay();
							}		
						});
					}
				}
			});
		}
	}

	/// <summary>
	/// GameEnd must later receive these same two handlers to unsubscribe them.
	/// </summary>
	public void MultiPlaySettings(EventHandler<ChildChangedEventArgs> MessageCallback, EventHandler<ChildChangedEventArgs> TurnEndCallback){
		playings.Child (roomKey).Child ("Message").ChildAdded += MessageCallback;
		playings.Child (roomKey).Child ("BattleLog").ChildAdded += TurnEndCallback;
	}
	public void SendChat(ChatData chatdata) {
		playings.Child (roomKey).Child ("Message").Push ().SetRawJsonValueAsync (JsonUtility.ToJson (chatdata));
	}

	public void SendBattleHistory(BattleHistory history) {
		playings.Child (roomKey).Child ("BattleLog").Push ().SetRawJsonValueAsync (JsonUtility.ToJson (history));
	}

	public User Opponent {
		get {
			return opponent;
		}
	}

	public bool IsHost{
		get{ return isHost; }
	}

	public void DestroyRoom(Action<Task> action){
		playings.Child (roomKey).RemoveValueAsync ().ContinueWithOnMainThread (action);
	}

	public void GameEnd(EventHandler<ChildChangedEventArgs> MessageCallback, EventHandler<ChildChangedEventArgs> TurnEndCallback){
		playings.Child (roomKey).Child ("Message").ChildAdded -= MessageCallback;
		playings.Child (roomKey).Child ("BattleLog").ChildAdded -= TurnEndCallback;
		// Removes only this player's slot, leaving the opponent's slot and the logs in the room.
		playings.Child (roomKey).Child (isHost ? "host": "visitor").RemoveValueAsync ();	
	}
		
	/// <summary>
	/// The listener is attached only after the host write finishes. On attach, ChildAdded also
	/// fires for the children already there, so "host" is ignored.
	/// </summary>
	public void MakeCustomMatch(){
		roomKey = playings.Push ().Key;
		playings.Child (roomKey).Child ("host").SetRawJsonValueAsync (JsonUtility.ToJson (me)).ContinueWithOnMainThread (task => {
			if(task.IsCompleted) playings.Child (roomKey).ChildAdded += GetCustomVisitor;
		});
	}
	void GetCustomVisitor(object sender, ChildChangedEventArgs e){
		if (e.Snapshot.Key == "host") return;
		playings.Child(roomKey).ChildAdded -= GetCustomVisitor;
		isHost = true;
	}

	/// <summary>
	/// Sets this player as visitor in the room the caller names; no completion callback is offered.
	/// </summary>
	public void JoinCustomMatch(string key){
		roomKey = key;
		isHost = false;
		playings.Child (roomKey).Child ("visitor").SetRawJsonValueAsync (JsonUtility.ToJson (me));
	}

	public void GoToSinglePlay () {
		SceneManager.LoadScene ("SinglePlay");
	}

	public void GoToMultiPlay () {
		SceneManager.LoadScene ("MultiPlay");
	}

	public void GoToMain () {
		SceneManager.LoadScene ("Main");
	}

	public void GoToAuth () {
		SceneManager.LoadScene ("Authentication");
	}

	public void GoToShop () {
		SceneManager.LoadScene ("Shop");
	}

	void OnDisconnectedFromServer(NetworkDisconnection info){
		Debug.Log (info);
	}

    public void SetNotice(string notice)
    {
        reference.Child("Notice").Child("Message").SetValueAsync(notice);
    }

    /// <summary>
    /// Time, Value and Message are written separately, so listeners see one ChildChanged per field,
    /// and only the Value write can trigger a quit.
    /// </summary>
    public void SetMaintenance(bool maintenance, string message) {
		reference.Child ("Maintenance").Child ("Time").SetValueAsync (DateTime.UtcNow.ToFileTime ());
		reference.Child ("Maintenance").Child ("Value").SetValueAsync (maintenance);
		reference.Child ("Maintenance").Child ("Message").SetValueAsync (message);
	}
	public void SetVersion(string version) {
		reference.Child ("Version").Child ("Time").SetValueAsync (DateTime.UtcNow.ToFileTime ());
		reference.Child ("Version").Child ("Value").SetValueAsync (version);
	}
	/// <summary>
	/// Deletes every waiting and playing room for all players.
	/// </summary>
	public void ClearRemainData() {
		playings.RemoveValueAsync ();
		waitings.RemoveValueAsync ();
	}
	public void SendMailToUser(string userName, PostBox mail , Action<Task> action) {
		reference.Child ("PostBox").Child (userName).Push ().SetRawJsonValueAsync (JsonUtility.ToJson (mail))
			.ContinueWithOnMainThread (action);
	}
}

/// <summary>
/// One mailbox entry; the one-letter fields become the JSON keys stored in the database.
/// </summary>
public class PostBox {
	public long	ft;		// fileTime
	public string n;	// senderName
	public string m;	// message
	public int s;		// skinNumber
	public int g;		// goldAmount
	/// <summary>
	/// Whether the mail has been received; RecievedMail sets it to true on the server.
	/// </summary>
	public bool r;

	public PostBox(string senderName, string message, int skin, int gold, bool recieved) {
		// Timestamp as a Windows file time (100-nanosecond ticks since 1601, UTC).
		ft = DateTime.UtcNow.ToFileTime();
		n = senderName;
		m = message;
		s = skin;
		g = gold;
		r = recieved;
	}
	public PostBox(string senderName, string message) {
		ft = DateTime.UtcNow.ToFileTime();
		n = senderName;
		m = message;
		s = 0;
		g = 0;
		r = false;
	}
	
	/// <summary>
	/// Builds a PostBox from a database snapshot dictionary. All six keys must exist or the indexer
	/// throws, and Convert accepts whatever numeric type the database returned.
	/// </summary>
	public static PostBox GetPostFromDictionary(Dictionary<string,object> dic) {
		return new PostBox(string.Empty,string.Empty) {
			n = (string)dic["n"],
			m = (string)dic["m"],
			ft = Convert.ToInt64(dic["ft"]),
			s = Convert.ToInt32(dic["s"]),
			g = Convert.ToInt32(dic["g"]),
			r = Convert.ToBoolean(dic["r"])
		};
	}
}
