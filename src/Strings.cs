/*
 * Holds every fixed piece of text the game shows, keyed by language, along with the constant keys,
 * scene names and service addresses other code refers to. Each display text is a StringData
 * wrapping a dictionary from SystemLanguage to string. Reading its value property picks the entry
 * for the language in GameManager.Instance.Language at that moment, and falls back to
 * DefaultLanguage when that language has no entry. Because the choice is made on every read rather
 * than at construction, a language switch takes effect the next time a text is read, with nothing
 * rebuilt. Nested static classes group texts by screen, and the banned-word list is split once
 * into SlangList when the class is first initialized.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only static members and nested types are declared, so the class serves as shared data. Its
/// static fields are initialized in the order they are written, before first use.
/// </summary>
public class Strings
{
    /// <summary>
    /// Root address for the Firebase Realtime Database. As a const, its value is copied into every
    /// place that uses it when that code is compiled.
    /// </summary>
    public const string FirebaseDatabaseURL = "https://YOUR-FIREBASE-PROJECT.firebaseio.com/";
    /// <summary>
    /// External page addresses with no language variant, so every player is sent to the same page
    /// whatever language the interface shows.
    /// </summary>
    public const string FacebookURL = "https://www.facebook.com/example.studio/";
    public const string PlayStoreURL = "https://play.google.com/store/apps/details?id=com.example.game";

    #region Login
    /// <summary>
    /// This is the fallback for value when the current language has no entry. Every StringData here
    /// defines English, so English works as a fallback. It is a static field rather than a const,
    /// so changing it at runtime changes the fallback for every text. Setting it to a language that
    /// some entry lacks would make that entry's value throw KeyNotFoundException.
    /// </summary>
    public static SystemLanguage DefaultLanguage = SystemLanguage.English;

    /// <summary>
    /// Languages the game offers. Each listed language needs an entry in every StringData;
    /// otherwise value silently shows the DefaultLanguage wording and the indexer throws.
    /// </summary>
    public static List<SystemLanguage> Languages = new List<SystemLanguage>() { SystemLanguage.English, SystemLanguage.Korean };
    #endregion

    #region InputField
    /// <summary>
    /// Banned words for both Korean and English, stored as one comma-separated string. Add a word
    /// by inserting it between commas with no surrounding spaces, because Split does not trim and a
    /// space would become part of the word.
    /// </summary>
    public static string Slangs = "ㄳㄲ,ㄱㅅㄲ,ㅅㅂ,ㅄ,ㅂㅅ,ㅆㅂ,ㅈㄹ,ㄴㄱㅁ,ㅅㄲ,ㅆㅊ,ㅈㄴ,갈보,개간년,개년,개새끼,개소리,개씹,개지랄,개차반,걸레,고자,광녀,광년,김치녀,꼬붕,꼬봉,노슬아치,느금마,니기미,니미,니미럴,니미뽕,니상년,등신,따까리,딸딸이,또라이,돌아이,똘추,미친개,미친놈,미친,병신,븅신,붕신,보슬아치,보슬,보전깨,보지,보지년,보추,븅딱,빠돼쌍,빨통,새끼,십장생,쌍욕,쌍놈,쌍년,썅놈,썅년,씨발,씨팔,시발,씨방,씹새끼,씹새,씹창,씹년,아다,애자,에미,애미,애비,에비,엠창,엄창,앰창,자지,장애인,장애,저능아,정박아,정신병자,졸라,종간나새끼,좆간나새끼,좆,존나,존만이,지랄,쩌리,쪼다,찐따,창녀,창놈,폐녀자,한남,호구,호로,후레자식,호모,화냥년,환향년,후장,후빨,보빨,로리,로리콘,페도,ㄹ리,로ㄹ,음란,거유,빈유,펠라,펠라치오,페라치오,네토라레,빗치,아헤,아헤가오,아해가오,근친,후타,후타나리,정액,치녀,매춘,오르가즘,자위,딜도,오나홀,오나니,항문,간간,윤간,수간,충간,모간,수면간,난교,욕정,쇼타,쇼타콘,쇼ㅌ,발정,폭유,육욕,육덕,처녀막,처녀,포경,육변기,착정,유두,유륜,클리,클리토리스,귀두,암캐,애액,질,애널,아날,백탁,스캇,따먹,씨받이,스와핑,파이즈리,스마타,ㅂㅈ,질사,질내사정,질외사정,얼싸,입싸,뒤치기,벗방,asshole,batshit,bastard,bellend,bitch,bish,biatch,bimbo,bollocks,bullshit,bugger,chingchong,chingchangchong,chink,cock,coon,crap,cunt,damn,dick,dimwit,dolt,dullard,douche,douchebag,shit,fanny,fag,frak,frack,fuck,gook,hag,hoe,honky,jackass,jap,jerk,knucklehead,knob,kraut,kyke,mot,mofo,mf,muff,nigger,nuts,nincompoop,norks,poontang,porchmonkey,pussy,retard,retarded,shit,slut,spook,sucker,suckmyballs,tits,turd,twat,towelhead,tard,tojo,wank,weeaboo,weeboo,weaboo,weeb,wetback,whitetrash,whore,yourmom,yourmother,zipperhead,kkk,yellowmonkey,lewdness,nasty,boob,ntr,fellatio,ahegao,incest,futanari,semen,slut,prostitution,harlotry,whoredom,orgasm,masturbate,onanism,dildo,masturbator,anus,rape,gangbang,bestiality,zooerastia,promiscuity,carnal,hymen,circumcision,jucygirl,cum,pedophilia,paedophilia,nipple,teat,areola,clitoris,glans,penis,anal,doggystyle,scatology";
    /// <summary>
    /// This must stay below Slangs. C# runs static field initializers in textual order, so if this
    /// line came first, Slangs would still be null and Split would throw during type
    /// initialization, making every member of Strings unusable. Split keeps repeated words as
    /// separate entries and yields an empty entry for a doubled or trailing comma.
    /// </summary>
    public static string[] SlangList = Slangs.Split(',');
    /// <summary>
    /// Each text is a new dictionary passed straight into StringData, which keeps it as its own
    /// store. Every entry below follows this English-and-Korean pattern.
    /// </summary>
    public static StringData CheckNetwork = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Check network connection."},{SystemLanguage.Korean, "네트워크 상태를 확인하세요."}
    });

    public static StringData SignIn = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Sign in"},{SystemLanguage.Korean, "로그인"}
    });

    public static StringData SignUp = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Sign up"},{SystemLanguage.Korean, "계정 생성"}
    });

    public static StringData ForgetPassword = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Forget your password?"}, {SystemLanguage.Korean, "비밀번호를 잊어버리셨나요?"}
    });

    public static StringData EnterEmail = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Enter your email address."},{SystemLanguage.Korean, "이메일 주소를 입력하세요."}
    });

    public static StringData Send = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Send"}, {SystemLanguage.Korean, "보내기"}
    });

    public static StringData Retry = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Retry"}, {SystemLanguage.Korean, "재시도"}
    });

    public static StringData Quit = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Quit"}, {SystemLanguage.Korean, "나가기"}
    });

    /// <summary>
    /// The two languages carry different messages here: the Korean text only states that an update
    /// is needed. Each string is shown exactly as written, so edits must be made per language.
    /// </summary>
    public static StringData GoToStoreForUpdate = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Go play store for update."},{SystemLanguage.Korean, "업데이트가 필요합니다."}
    });

    public static StringData Update = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Update"}, {SystemLanguage.Korean, "업데이트"}
    });
    #endregion

    #region Tier
    public static StringData Unranked = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Unranked"}, {SystemLanguage.Korean, "배치"}
    });

    /// <summary>
    /// The leading space lets the text follow a number directly. A count of 12 joined with value
    /// gives "12 Win" in English and "12 승" in Korean; LoseCount works the same way.
    /// </summary>
    public static StringData WinCount = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, " Win"}, {SystemLanguage.Korean, " 승"}
    });

    public static StringData LoseCount = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, " Lose"}, {SystemLanguage.Korean, " 패"}
    });

    /// <summary>
    /// The array index is the tier rank, from Bronze at 0 up to Challenger at 6. Any index outside
    /// 0 to 6 throws IndexOutOfRangeException, and inserting a tier in the middle shifts the
    /// meaning of every index after it.
    /// </summary>
    public static StringData[] Tier = new StringData[]
    {
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Bronze"}, {SystemLanguage.Korean, "브론즈"}
        }),
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Silver"}, {SystemLanguage.Korean, "실버"}
        }),
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Gold"}, {SystemLanguage.Korean, "골드"}
        }),
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Platinum"}, {SystemLanguage.Korean, "플래티넘"}
        }),
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Diamond"}, {SystemLanguage.Korean, "다이아"}
        }),
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Master"}, {SystemLanguage.Korean, "마스터"}
        }),
        new StringData(new Dictionary<SystemLanguage, string>(){
            {SystemLanguage.English, "Challenger"}, {SystemLanguage.Korean, "챌린저"}
        }),
    };
    #endregion

    #region Main
    /// <summary>
    /// Keys for stored settings. A saved value is found only under the exact string it was written
    /// with, so renaming a key makes values stored by earlier runs look absent.
    /// </summary>
    public const string PrefsKey_MusicOn = "MusicOn";
    public const string PrefsKey_SoundOn = "SoundOn";
    public const string PrefsKey_Remember_ID = "Remember_ID";
    public const string PrefsKey_Remember_Password = "Remember_Password";
    public const string PrefsKey_RememberMe = "RememberMe";
    public const string PrefsKey_Language = "Language";
    public const string PrefsKey_Tutorial = "Tutorial";

    public static StringData RememberMe = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Remember Me"}, {SystemLanguage.Korean, "날 기억해줘"}
    });

    public static StringData SinglePlay = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Single"}, {SystemLanguage.Korean, "혼자놀기"}
    });

    public static StringData MultiPlay = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Multi"}, {SystemLanguage.Korean, "같이하기"}
    });

    public static StringData Shop = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Shop"}, {SystemLanguage.Korean, "상점으로"}
    });

    public static StringData Settings = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Settings"}, {SystemLanguage.Korean, "설정"}
    });

    public static StringData Music = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Music"}, {SystemLanguage.Korean, "배경음악"}
    });

    public static StringData Sound = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Sound"}, {SystemLanguage.Korean, "효과음"}
    });

    public static StringData On = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "On"}, {SystemLanguage.Korean, "들림"}
    });

    public static StringData Off = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Off"}, {SystemLanguage.Korean, "안들림"}
    });

    public static StringData Logout = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Log out"}, {SystemLanguage.Korean, "로그아웃"}
    });

    public static StringData LikePage = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Like our page and check how to get hidden Teemo!"},
        {SystemLanguage.Korean, "페이지에 좋아요를 누르고 숨어있는 티모를 얻는 방법을 확인하세요!"}
    });

    /// <summary>
    /// The disclaimer is kept in full in both languages. It is far longer than the other entries,
    /// so whatever displays it must allow room for a multi-sentence paragraph.
    /// </summary>
    public static StringData Notice = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "[Teemo on the bush] isn’t endorsed by Riot Games and doesn’t reflect the views or opinions of Riot Games or anyone officially involved in producing or managing League of Legends. League of Legends and Riot Games are trademarks or registered trademarks of Riot Games, Inc. League of Legends © Riot Games, Inc."},
        { SystemLanguage.Korean, "[티모온더부쉬]는 라이엇게임즈가 지원하지 않으며, 라이엇게임즈 또는 리그오브레전드의 제작 또는 운영에 공식적으로 관여한 개인의 관점이나 의견을 반영하지 않습니다. 리그오브레전드, 라이엇게임즈는 Riot Games, Inc.의 상표 또는 등록상표입니다."},
    });

    public static StringData Profile = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Profile"}, {SystemLanguage.Korean, "프로필"}
    });

    public static StringData Rank = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Rank"}, {SystemLanguage.Korean, "랭크"}
    });

    public static StringData FindingOpponent = new StringData(new Dictionary<SystemLanguage, string>()
    {
        {SystemLanguage.English, "Finding oppopnent"}, {SystemLanguage.Korean, "상대를 찾는 중"}
    });

    public static StringData Cancel = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Cancel"}, { SystemLanguage.Korean, "취소" }
    });

    public static StringData PostBox = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Post Box"}, { SystemLanguage.Korean, "우편함" }
    });

    public static StringData Close = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Close"}, { SystemLanguage.Korean, "닫기" }
    });

    public static StringData Delete = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Delete"}, { SystemLanguage.Korean, "삭제" }
    });

    public static StringData Recieved = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Recieved"}, { SystemLanguage.Korean, "받음" }
    });

    public static StringData GetHiddenSkin = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "You get hidden Teemo!"}, { SystemLanguage.Korean, "개미 티모를 발견했다!" }
    });

    public static StringData Ward = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Ward"}, { SystemLanguage.Korean, "와드" }
    });

    public static StringData Mushroom = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Mushroom"}, { SystemLanguage.Korean, "버섯" }
    });

    public static StringData Teleport = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Teleport"}, { SystemLanguage.Korean, "텔레포트" }
    });

    public static StringData Ezreal = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Ezreal"}, { SystemLanguage.Korean, "이즈리얼" }
    });

    public static StringData Veigar = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Veigar"}, { SystemLanguage.Korean, "베이가" }
    });

    public static StringData SureToQuit = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Sure to quit?"}, { SystemLanguage.Korean, "진짜 나갈거야?" }
    });

    public static StringData Yes = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Yes"}, { SystemLanguage.Korean, "응" }
    });

    public static StringData No = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "No"}, { SystemLanguage.Korean, "아니" }
    });

    public static StringData Win = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Win"}, { SystemLanguage.Korean, "승리" }
    });

    public static StringData Lose = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Lose"}, { SystemLanguage.Korean, "패배" }
    });

    public static StringData Teemo = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Teemo"}, { SystemLanguage.Korean, "티모" }
    });

    public static StringData Map = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Map"}, { SystemLanguage.Korean, "테마" }
    });

    public static StringData Other = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Other"}, { SystemLanguage.Korean, "기타" }
    });

    public static StringData ComingSoon = new StringData(new Dictionary<SystemLanguage, string>()
    {
        { SystemLanguage.English, "Coming soon!"}, { SystemLanguage.Korean, "준비중입니다." }
    });
    #endregion

    /// <summary>
    /// Wraps one text's language variants and resolves which one to show. The two read paths
    /// differ: value falls back to DefaultLanguage, while the indexer does not.
    /// </summary>
    public class StringData
    {
        /// <summary>
        /// Holds the caller's dictionary reference itself, so any change made to that dictionary
        /// after construction shows up in this text.
        /// </summary>
        private Dictionary<SystemLanguage, string> values;

        /// <summary>
        /// Takes no copy and checks nothing. A dictionary missing DefaultLanguage is accepted here
        /// and only fails later, when value falls back to it.
        /// </summary>
        public StringData(Dictionary<SystemLanguage, string> values)
        {
            this.values = values;
        }

        public string value
        {
            get
            {
                // The ContainsKey check keeps a missing language from throwing. For example, with
                // Japanese selected, Japanese is not a key, so values[DefaultLanguage] returns
                // "Sign in" for SignIn. GameManager.Instance is read on every call, so if it is
                // null at that moment the getter throws NullReferenceException.
                return values.ContainsKey(GameManager.Instance.Language) ? values[GameManager.Instance.Language] : values[DefaultLanguage];
            }
        }

        /// <summary>
        /// Returns the variant for an explicit language, ignoring the current setting. Unlike
        /// value, it has no fallback, so a language without an entry throws KeyNotFoundException.
        /// </summary>
        public string this[SystemLanguage language]
        {
            get
            {
                return values[language];
            }
        }
    }

    /// <summary>
    /// Messages for sign-up and nickname checks. As a nested static class, its fields are
    /// initialized separately from the outer class's fields, on or before first use of ErrorMsg.
    /// </summary>
    public static class ErrorMsg
    {
        public static StringData InvalidEmail = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Invalid email format"}, { SystemLanguage.Korean, "잘못된 이메일 형식입니다." }
        });

        public static StringData InvalidatePassword = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Password must be at least 6 characters include Alphabets and numbers." },
            {SystemLanguage.Korean, "비밀번호는 6자리 이상이어야 하며 영문과 숫자를 반드시 포함해야 합니다." }
        });

        public static StringData PasswordNotMatch = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Your password does not match."}, { SystemLanguage.Korean, "비밀번호가 일치하지 않습니다." }
        });

        public static StringData EnterNickname = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Enter the nickname."}, { SystemLanguage.Korean, "닉네임을 입력해주세요." }
        });

        public static StringData DoNotUseGM = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Do not use GM."}, { SystemLanguage.Korean, "GM 은 사용할 수 없습니다." }
        });

        /// <summary>
        /// The same field name also exists in BattleLog with a red-tagged chat wording. Callers
        /// must qualify it by class to get the plain nickname message.
        /// </summary>
        public static StringData DoNotUseSlang = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "There is unproper word in your nickname"}, { SystemLanguage.Korean, "부적절한 단어가 들어있습니다." }
        });

        /// <summary>
        /// The English text gives a range of 1 to 16, while the Korean states only the upper limit
        /// of 16. The strings carry no check themselves.
        /// </summary>
        public static StringData InvalidNickname = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "A nickname must be between 1 and 16 characters long."}, { SystemLanguage.Korean, "닉네임은 최대 16글자까지 입력 가능합니다." }
        });

        public static StringData NicknameExistAlready = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Exisiting nickname."}, { SystemLanguage.Korean, "이미 존재하는 닉네임 입니다." }
        });
    }

    /// <summary>
    /// Battle log fragments. Most begin with a space, an apostrophe or a Korean particle because
    /// they are joined after a name: "Teemo" with IsReady gives "Teemo is ready." GameStart and
    /// ItemGenerated are full sentences shown on their own.
    /// </summary>
    public static class BattleLog
    {
        public static StringData EnterRoom = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " is entered."}, { SystemLanguage.Korean, "님이 방에 입장하였습니다." }
        });

        public static StringData IsReady = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " is ready."}, { SystemLanguage.Korean, "님이 준비 완료 되었습니다." }
        });

        public static StringData GameStart = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Game Start!"}, { SystemLanguage.Korean, "게임 시작!" }
        });

        public static StringData Attack = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "'s attack!"}, { SystemLanguage.Korean, "의 공격!" }
        });

        /// <summary>
        /// "(이)가" writes both forms of the Korean subject particle, so one string reads correctly
        /// after any name, whether it ends in a consonant or a vowel.
        /// </summary>
        public static StringData Damaged = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " is damaged!"}, { SystemLanguage.Korean, "(이)가 공격받았다!" }
        });

        public static StringData Moved = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " is moved."}, { SystemLanguage.Korean, "(이)가 이동하였습니다." }
        });

        public static StringData ItemGenerated = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Item box is generated."}, { SystemLanguage.Korean, "아이템 박스가 생성되었습니다." }
        });

        public static StringData PlaceWard = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " places ward."}, { SystemLanguage.Korean, "(이)가 와드를 설치했습니다." }
        });

        public static StringData PlaceMushroom = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " places mushroom."}, { SystemLanguage.Korean, "(이)가 버섯을 설치했습니다." }
        });

        public static StringData Heal = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, " is healed."}, { SystemLanguage.Korean, "(이)가 회복하였습니다." }
        });

        /// <summary>
        /// The Unity rich-text color tag makes this render red where rich text is enabled, and as
        /// literal tags where it is not. The five-second figure is plain text in both languages and
        /// must be edited in both if the interval changes.
        /// </summary>
        public static StringData ChatCooltime = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "<color=red>You can send one message per 5 seconds.</color>" }, 
            { SystemLanguage.Korean, "<color=red>채팅은 5초에 한 번 가능합니다.</color>" }
        });

        public static StringData DoNotUseSlang = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "<color=red>Do not use slang!</color>" },
            { SystemLanguage.Korean, "<color=red>부적절한 단어가 들어있습니다. 주의하세요!</color>" }
        });
    }

    /// <summary>
    /// Status texts for an action in progress. Unlike BattleLog, they are complete phrases and are
    /// not joined to a name.
    /// </summary>
    public static class CurrentLog
    {
        public static StringData Attack = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Attack..."}, { SystemLanguage.Korean, "공격 중..." }
        });

        public static StringData Move = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Move..."}, { SystemLanguage.Korean, "이동 중..." }
        });

        public static StringData WaitingOpponent = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Waiting opponent..."}, { SystemLanguage.Korean, "상대를 기다리는 중..." }
        });
    }

    /// <summary>
    /// Texts for the shop scene. ShopTitle repeats the outer Shop's English but uses a different
    /// Korean word, so the menu button and the shop heading can read differently.
    /// </summary>
    public static class ShopText
    {
        public static StringData ShopTitle = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Shop"}, { SystemLanguage.Korean, "상점" }
        });

        public static StringData Owned = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Owned" }, {SystemLanguage.Korean, "보유중" }
        });

        public static StringData Receipt = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Receipt" }, {SystemLanguage.Korean, "영수증" }
        });

        public static StringData AmountDue = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Amount Due" }, {SystemLanguage.Korean, "받은 금액" }
        });

        public static StringData Total = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Total" }, {SystemLanguage.Korean, "총 금액" }
        });

        public static StringData Change = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Change" }, {SystemLanguage.Korean, "거스름돈" }
        });

        public static StringData Buy = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Buy" }, {SystemLanguage.Korean, "살래" }
        });

        public static StringData NotBuy = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Cancel" }, {SystemLanguage.Korean, "안살래" }
        });

        public static StringData ChangeUserName = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Change user name" }, {SystemLanguage.Korean, "닉네임 변경하기" }
        });

        public static StringData RemoveBanner = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Remove banner" }, {SystemLanguage.Korean, "배너 광고 제거하기" }
        });

        public static StringData ChangeOK = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "OK" }, {SystemLanguage.Korean, "ㄱㄱ" }
        });

        public static StringData ChangeNO = new StringData(new Dictionary<SystemLanguage, string>()
        {
            {SystemLanguage.English, "Cancel" }, {SystemLanguage.Korean, "ㄴㄴ" }
        });

        public static StringData Next = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Next"}, { SystemLanguage.Korean, "다음" }
        });

        public static StringData Prev = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Prev"}, { SystemLanguage.Korean, "이전" }
        });

        public static StringData Complete = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "OK!"}, { SystemLanguage.Korean, "확인!" }
        });

        /// <summary>
        /// Newline escapes split the explanation into lines where it is shown. The Korean version
        /// uses fewer breaks, so the two languages wrap differently.
        /// </summary>
        public static StringData ShopExplain = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "Merchant always welcomes you in the deep corner of the Summoner's Rift.\nHe sells 'skins', 'Ward skins', and the Item to change user name.\nYou can encourage teemo by changing your user name.\nHe even have 'banner removal item' for Teemo!\nBanner was lifelong trouble for Teemo.\nAh, of course you must have money to buy items in the shop."},
             { SystemLanguage.Korean, "소환사의 협곡 깊은 구석에서도 상인 할아버지는 언제나 여러분을 반겨줍니다.\n이 곳에서는 티모를 위해 스킨과 와드, 자존심을 세워 줄 닉네임 변경권과 티모 평생의 골칫거리인 띠 배너 제거 아이템도 들고 오셨네요. 아 물론 할아버지께 돈을 드려야겠죠?" }
        });

        public static StringData IvernExplain = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "Ivern told everyone about the strange voice from another world, but only one of his friend believed in him.\nEventually, he decided to give a gift to his friend who believed in him, a gift that was hidden in the bush. Ah! Well, Teemo's over there!\nListen to another world's voice and receive the gift from Ivern!"},
             { SystemLanguage.Korean, "아이번은 다른 세상의 신비한 소리를 모두에게 들려주고 싶어했지만 오직 한 친구만 믿어줬습니다.\n결국 아이번은 이 신비한 소리를 모두 들어주는 친구에게 부쉬 속에 숨긴 선물을 하나씩 주기로 했답니다. 아! 마침 티모가 저기 오네요!\n아이번에게 또 다른 세상의 목소리를 듣고 선물을 가져가세요!" }
        });

        public static StringData OtherExplain = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "Teemo moves in the direction of touching the screen. To shop, touch the store. To talk to Ivern, touch Ivern.\nYou can wear your skin at the bottom of the screen."},
             { SystemLanguage.Korean, "티모는 화면을 터치하는 방향으로 이동합니다. 상점을 이용하시려면 상점을, 아이번과 대화하시려면 아이번을 터치하세요.\n화면 아래에서 보유 중인 스킨 착용이 가능합니다." }
        });

        public static StringData IvernScript = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "Little friend, would you listen to the strange voice of another world? I'll give you a present if you join me!"},
             { SystemLanguage.Korean, "다른 세상의 신비한 목소리를 들어보겠니 작은 친구야? 같이 들어주면 내가 선물을 줄게!" }
        });

        public static StringData SureToWatchVidio = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "Go to watch vidio"},
             { SystemLanguage.Korean, "동영상 보러 가기" }
        });

        public static StringData AdIsNotReady = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "Present is not ready. Would you come here later?"},
             { SystemLanguage.Korean, "선물이 아직 준비되지 않았어. 다음에 다시 와줄래?" }
        });

        public static StringData ComeLater = new StringData(new Dictionary<SystemLanguage, string>()
        {
             { SystemLanguage.English, "OK"},
             { SystemLanguage.Korean, "그래" }
        });

        public static StringData Get = new StringData(new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.English, "Get"},
            { SystemLanguage.Korean, "획득" }
        });
    }

    /// <summary>
    /// Scene names passed as strings. A scene loaded by name must match this text exactly,
    /// including case, so renaming a scene asset requires changing the matching constant.
    /// </summary>
    public static class SceneName
    {
        public const string Auth = "Authentication";
        public const string Main = "Main";
        public const string SinglePlay = "SinglePlay";
        public const string MultiPlay = "MultiPlay";
        public const string Shop = "Shop";
    }

}
