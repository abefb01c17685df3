/*
 * Holds language-dependent names and fixed values: server links, stored-preference keys, in-app
 * product ids, message and lesson text keys, and serializable record shapes. Most string
 * properties read the current language from Singleton<LanguageManager>.Instance on every access,
 * so a key or path changes as soon as the language does. The link fields are instead built once
 * from generalPath when the type is first used. Preference keys are nested: LicenceKeyPrefs is the
 * root, and the user, sound and menu keys append to it, so changing the root text moves every
 * per-language setting at once.
 */
using System;
using UnityEngine;

public class CaltarelConstants
{
    /// <summary>
    /// Members have no explicit values, so English is 0, Turkish 1 and Arabic 2; their names also
    /// become text in the data folder and every preference key, so renaming a member changes those
    /// strings for that language.
    /// </summary>
    public enum CaltarelLanguage
    {
        English,
        Turkish,
        Arabic
    }
    
    /// <summary>
    /// Static initializers run top to bottom, so this must stay above the link fields that prepend
    /// it; placed below them, each link would start from null and concatenation would leave only
    /// the file name, such as GetConfigs.php.
    /// </summary>
    private static string generalPath = "https://lessons.example/App/AppPhp/";

    /// <summary>
    /// dataLink repeats this base as literal text rather than using this constant, so changing url
    /// does not move the data folder.
    /// </summary>
    public const string url = "https://lessons.example/App";
    public const string ppLink = "https://lessons.example/tr/contract/contract_security";

    /// <summary>
    /// Made on each use, so it follows a language change. The language's enum name sits between
    /// the App path and Files.
    /// </summary>
    public static string dataLink { get { return "https://lessons.example/App/" + languageFolder + "/Files"; } }
    /// <summary>
    /// generalPath spells this folder name out itself instead of using this constant, so changing
    /// one does not change the other.
    /// </summary>
    public const string phpFolder = "AppPhp";
    
    /// <summary>
    /// Checked one language at a time: Turkish gives TR, Arabic AR, and English or any value not
    /// listed gives an empty prefix; the language is read on every access, so a stored result goes
    /// stale after a language change.
    /// </summary>
    public static string dbPrefix
    {
        get
        {
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.English)
                return "";
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.Turkish)
                return "TR";
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.Arabic)
                return "AR";
            return "";
        }
    }

    /// <summary>
    /// Enum name as text, for example Arabic gives "Arabic"; dataLink places it in its path.
    /// </summary>
    public static string languageFolder
    {
        get { return Singleton<LanguageManager>.Instance.caltarelLanguage.ToString(); }
    }

    /// <summary>
    /// Each language has its own iOS product id, and a value outside the enum gives an empty id.
    /// </summary>
    public static string iapIosName
    {
        get
        {
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.English)
                return "yillik_abonelik_ios";
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.Turkish)
                return "yillik_abonelik_ios_tr";
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.Arabic)
                return "yillik_abonelik_ios_ar";
            return "";
        }
    }

    /// <summary>
    /// English and Turkish share one Android product id while Arabic has its own, so unlike
    /// iapIosName two languages map to the same product.
    /// </summary>
    public static string iapAndroidName
    {
        get
        {
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.English)
                return "yillik_abonelik";
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.Turkish)
            {
                return "yillik_abonelik";
            }
            if (Singleton<LanguageManager>.Instance.caltarelLanguage == CaltarelLanguage.Arabic)
                return "yillik_abonelik_arabic";
            return "";
        }
    }

    /// <summary>
    /// Base of most per-language keys, for example "CaltarelTurkishLicenceKey". Changing the text
    /// here renames every key built on it.
    /// </summary>
    public static string LicenceKeyPrefs
    {
        // Concatenating the enum uses its name, not its number, so reordering members leaves the
        // keys unchanged but renaming one does not.
        get { return "Caltarel" + Singleton<LanguageManager>.Instance.caltarelLanguage + "LicenceKey"; }
    }

    /// <summary>
    /// Example for Turkish: "CaltarelTurkishLicenceKeyCaltarelTurkishUserData". The language appears
    /// twice because it is inside LicenceKeyPrefs as well.
    /// </summary>
    public static string UserDataPrefs
    {
        get { return LicenceKeyPrefs + "Caltarel"  + Singleton<LanguageManager>.Instance.caltarelLanguage + "UserData"; }
    }
    /// <summary>
    /// Same pattern as UserDataPrefs ending in UserSchool, for example
    /// CaltarelEnglishLicenceKeyCaltarelEnglishUserSchool.
    /// </summary>
    public static string UserSchoolPrefs
    {
        get { return LicenceKeyPrefs + "Caltarel"  + Singleton<LanguageManager>.Instance.caltarelLanguage + "UserSchool"; }
    }
    
    /// <summary>
    /// Same pattern ending in UserLevel; the three user keys differ only in their last word.
    /// </summary>
    public static  string UserLevelPrefs
    {
        get { return LicenceKeyPrefs + "Caltarel"  + Singleton<LanguageManager>.Instance.caltarelLanguage + "UserLevel"; }
    }

    /// <summary>
    /// Unlike the user keys this does not start from LicenceKeyPrefs, for example
    /// CaltarelArabicSubs, so a change to LicenceKeyPrefs leaves it as it is.
    /// </summary>
    public static string Subs
    {
        get { return "Caltarel" + Singleton<LanguageManager>.Instance.caltarelLanguage + "Subs"; }
    }
    /// <summary>
    /// Each key is LicenceKeyPrefs plus a name plus the language, for example
    /// "CaltarelEnglishLicenceKeyMusicSoundEnglish".
    /// </summary>
    public struct SoundsPrefs
    {

        public static string MusicSoundPrefs
        {
            get { return LicenceKeyPrefs + "MusicSound" + Singleton<LanguageManager>.Instance.caltarelLanguage; }

        }

        public static string ButtonSoundPrefs 
        {
            get { return LicenceKeyPrefs + "ButtonSound" + Singleton<LanguageManager>.Instance.caltarelLanguage; }

        }

        public static string SpeakSoundPrefs 
        {
            get { return LicenceKeyPrefs + "SpeakSound" + Singleton<LanguageManager>.Instance.caltarelLanguage; }

        }

        public static string GameSoundsPrefs
        {
            get { return LicenceKeyPrefs + "GameSounds" + Singleton<LanguageManager>.Instance.caltarelLanguage; }

        }
        
        
    }

    /// <summary>
    /// Same layout as SoundsPrefs, for example MenuTogglePrefs in Turkish is
    /// CaltarelTurkishLicenceKeyMenuToggleTurkish.
    /// </summary>
    public struct MenuPrefs
    {
        public static string SubTitleTogglePrefs
        {
            get { return LicenceKeyPrefs + "SubTitleToggle" + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }

        public static string MenuTogglePrefs 
        {
            get { return LicenceKeyPrefs + "MenuToggle"  + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }


        public static string ContentTogglePrefs 
        {
            get { return LicenceKeyPrefs + "ContentToggle"  + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }

        public static string ContentByteTogglePrefs
        {
            get { return LicenceKeyPrefs + "ContentByteToggle" + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }

        /// <summary>
        /// The key text is AiToggle, not AiSoundToggle; the text, not the property name, decides
        /// which stored value is found, so editing it leaves values saved under the old key
        /// unreachable.
        /// </summary>
        public static string AiSoundTogglePrefs 
        {
            get { return LicenceKeyPrefs + "AiToggle"  + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }

        public static string VoicerPrefs 
        {
            get { return LicenceKeyPrefs + "Voicer" + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }

        /// <summary>
        /// Key text is PercentageToggle, which differs from the property name, so keep the text
        /// when renaming the property.
        /// </summary>
        public static string PercentagePrefs 
        {
            get { return LicenceKeyPrefs + "PercentageToggle" + Singleton<LanguageManager>.Instance.caltarelLanguage; }
        }
    }


    //Messages
    public const string Welcome = "Message_Welcome";
    /// <summary>
    /// Each value is a fixed string whose wording does not always follow the constant's name, for
    /// example No_Licence holds Message_Key_Not_Match, so search by value as well as by name when
    /// tracing a message.
    /// </summary>
    public const string No_Device_Id = "Message_DeviceId";
    public const string Remote_Menu_Break = "Message_Remote_Menu_Error";
    public const string Remote_Lesson_Break = "Message_Remote_LessonContent_Error";
    public const string No_Internet = "Message_No_Internet";
    public const string Not_Copmlated_After_Content = "Message_Not_Copmlated_After_Content";
    public const string Connection_Error = "Message_Connection_Error";
    public const string Usage_Cancelled = "Message_Application_Cancelled";
    public const string Period_Expired = "Message_Period_Expired";
    public const string Invalid_Activation = "Message_Invalid_Activation";
    public const string No_Licence = "Message_Key_Not_Match";
    public const string Download_Broken = "Message_Download_Error";
    public const string Download_Done = "Message_Download_Done";
    public const string Cache_Delete = "Message_Cache_Deleted";
    public const string First_Activation = "Message_First_Activation";
    public const string Again_Activation = "Message_Again_Activation";
    public const string One_Device = "Message_One_Device";
    public const string CheckingFiles = "Message_Checking_Files";

    //Texts
    public const string LessonText_ListenAndSay = "LessonText_Listen_And_Say";
    /// <summary>
    /// StartTextType names similar kinds, but nothing here maps its numbers to these strings.
    /// </summary>
    public const string LessonText_AnswerTheQuestions = "LessonText_Answer_The_Questions";
    public const string LessonText_SayTheNumbers = "LessonText_Say_The_Numbers";
    public const string LessonText_SpellTheCentences = "LessonText_Spell_The_Centences";
    public const string LessonText_SpellTheWords = "LessonText_Spell_The_Words";
    public const string LessonText_GroupDiscussion = "LessonText_Group_Discussion";
    public const string LessonText_Congratulations = "LessonText_Congratulations";
    public const string LessonText_ListenAndSing = "LessonText_Listen_And_Sing";
    public const string LessonText_ListenToTheStory = "LessonText_Listen_To_The_Story";
    public const string LessonText_TellTheStory = "LessonText_Tell_The_Story";
    public const string LessonText_WatchTheVideo = "LessonText_Watch_The_Video";
    public const string LessonText_TargetWords = "LessonText_Target_Words";
    public const string LessonText_QuestionsRelatedToSpelling = "LessonText_Questions_Related_To_Spelling";
    public const string LessonText_MeaningCheck = "LessonText_Meaning_Check";
    public const string LessonText_WriteTargetWord = "LessonText_Write_TargetWord";
    public const string LessonText_SayTheLetters = "LessonText_Say_The_Letters";
    public const string LessonText_SayTheYear = "LessonText_Say_The_Year";
    public const string LessonText_ReadTheStory = "LessonText_Read_The_Story";

    //File Prefs Name
    public static string licenceKeyField = "LicenceKeyField";
    /// <summary>
    /// These are static, not const, so unlike the messages above they can be reassigned at run time
    /// and every later reader sees the new value.
    /// </summary>
    public static string deviceIdField = "DeviceKeyField";
    public static string userDataField = "UserDataField";
    public static string userSessionDataField = "UserSessionDataField";
    public static string tableNumberField = "TableNumberField";
    public static string lessonIdField = "LessonIdField";
    public static string chaptureField = "ChaptureField";
    public static string languageField = "LanguageField";

    //File Extension
    public const string imageExtention = ".png";
    /// <summary>
    /// Extensions include the leading dot, so they are appended straight to a file name.
    /// </summary>
    public const string soundExtention = ".ogg";

    //Prefs
    public const string DeviceIDPrefs = "DeviceIDPrefs";
    /// <summary>
    /// Fixed keys with no language part, so every language shares them, unlike the LicenceKeyPrefs
    /// family.
    /// </summary>
    public const string userCoinPrefs = "UserCoinPrefs";

    //UrlLinks
    public static string ConfigLink = generalPath + "GetConfigs.php";
    /// <summary>
    /// Each link is concatenated once when the class is first used; because these are fields and
    /// not properties like dataLink, a later change to generalPath does not reach them.
    /// </summary>
    public static string ActivationLink = generalPath + "Register.php";
    public static string CheckActivationLink = generalPath + "Control.php";
    public static string GetUserContentLink = generalPath + "GetUserContent.php";
    public static string SetUserContent = generalPath + "AddUserContent.php";
    public static string SetUserSessionContent = generalPath + "AddUserSession.php";
    public static string CategoryLink = generalPath + "GetCatagories.php";
    public static string SubMenuLink = generalPath + "GetMenus.php";
    public static string LessonInformationLink = generalPath + "GetInfo.php";
    public static string LessonLink = generalPath + "GetLesson.php";
    public static string TestLink = generalPath + "GetTest.php";
    public static string PlusLink = generalPath + "GetPlus.php";
    public static string OpenEndedLink = generalPath + "GetOpenEnded.php";
    public static string IrregularVerbsLink = generalPath + "GetIrregularVerbs.php";
    public static string OralTencePracticeLink = generalPath + "GetOralTencePractice.php";

    /// <summary>
    /// Built from generalPath like the links above, so the same initialization order applies.
    /// </summary>
    public static string SetTable1Sounds = generalPath + "AddTable1Sounds.php";


    [System.Serializable]
    public class LanguageMenuClass
    {
        /// <summary>
        /// Pairs a language with a menu object, so a serialized list of these can hold one entry
        /// per language.
        /// </summary>
        public CaltarelLanguage language;
        public GameObject menu;
    }

    [System.Serializable]
    public class mainMenuButtonClass
    {
        /// <summary>
        /// Same pairing as LanguageMenuClass, holding a MenuButton instead of a GameObject.
        /// </summary>
        public CaltarelLanguage language;
        public MenuButton mainMenuButton;
    }

    [System.Serializable]
    public class FileClass : IEquatable<FileClass>
    {
        public string isim;
        public string kaynak;
        public string hedef;
        public byte[] bytes;
        /// <summary>
        /// Equal when isim, kaynak and hedef all match by value, two nulls counting as a match;
        /// bytes is not compared, so two entries with the same three strings are equal even with
        /// different bytes.
        /// </summary>
        public bool Equals(FileClass other)
        {
            return isim == other.isim && object.Equals(kaynak, other.kaynak) && object.Equals(hedef, other.hedef);
        }
    }

    /// <summary>
    /// Image and Sound correspond to imageExtention and soundExtention above, though nothing here
    /// links them.
    /// </summary>
    public enum FileType
    {
        Image,
        Sound
    }

    [System.Serializable]
    public class VoicesClass
    {
        public string voiceName;
        public TextAsset voiceAsset;
    }

    #region JSon Classes

    //Database Json Classes
    [System.Serializable]
    public class RemoteConfigs
    {
        /// <summary>
        /// Holds its entries in a field named list, so when serialized by field name the data is an
        /// object with a list member, not a bare array; Categories, Menues, Infos and Table follow
        /// the same shape.
        /// </summary>
        public RemoteConfig[] list;
    }

    [System.Serializable]
    public class RemoteConfig
    {
        /// <summary>
        /// Both are strings, so a numeric or on/off setting arrives as text and the reader must
        /// parse it.
        /// </summary>
        public string remote_key;
        public string remote_value;
    }


    [System.Serializable]
    public class Categories
    {
        public Category[] list;
    }

    [System.Serializable]
    public class Category
    {
        /// <summary>
        /// Serialized by field name, so each name must match the data's key exactly; renaming
        /// kategori_id, for example, leaves that value unfilled when data is read.
        /// </summary>
        public int kategori_id;
        public int sira_no;
        public string kategori_adi;
        public string gorunen_isim;
        public int kilit;
    }

    [System.Serializable]
    public class Menues
    {
        public MenuClass[] list;
    }

    [System.Serializable]
    public class MenuClass
    {
        /// <summary>
        /// kategori_id matches the field of the same name in Category, and icerik_id the one in
        /// Info.
        /// </summary>
        public int kategori_id;
        public int menu_id;
        public int alt_menu_id;
        public int en_alt_menu_id;
        public int sira_no;
        public string menu_adi;
        public string gorunen_isim;
        public int icerik_id;
        public int kilit;
        public int durum;
        public int oyun;
        public int seviye;
    }

    [System.Serializable]
    public class Infos
    {
        public Info[] list;
    }

    [System.Serializable]
    public class Info
    {
        public int icerik_id;
        public string klasor_adi;
        /// <summary>
        /// ders_id shares its name with the field in TableClass.
        /// </summary>
        public int ders_id;
        public int kalip;
        public string bolum;
        public int sirali;
        public string youtube_adres;
        public int giris_metin;
    }

    [System.Serializable]
    public class LessonClass
    {
        /// <summary>
        /// Strings only, with the same names as the text fields of TableClass from resim through
        /// diger, without its ids, options or sound fields.
        /// </summary>
        public string resim;
        public string metin;
        public string soru;
        public string cevap;
        public string resim2;
        public string soru2;
        public string cevap2;
        public string diger;
    }

    [System.Serializable]
    public class Table
    {
        public TableClass[] list;
    }

    [System.Serializable]
    public class TableClass
    {
        /// <summary>
        /// c1 to c10 and s1 to s10 are fixed sets of ten, so a record can carry at most ten of
        /// each.
        /// </summary>
        public int ders_id;
        public string bolum;
        public string resim;
        public string resim2;
        public int resim_metindir;
        public string metin;
        public string soru;
        public string cevap;
        public string soru2;
        public string cevap2;
        public string diger;
        public int olumlu;
        public string kelime;
        public int seceneksayisi;
        public int seviye;
        public int sira_no;
        public string c1;
        public string c2;
        public string c3;
        public string c4;
        public string c5;
        public string c6;
        public string c7;
        public string c8;
        public string c9;
        public string c10;
        public string ses;
        public string soruses;
        public string cevapses;
        public string soru2ses;
        public string cevap2ses;
        public string kelimeses;
        public string metinses;
        public string s1;
        public string s2;
        public string s3;
        public string s4;
        public string s5;
        public string s6;
        public string s7;
        public string s8;
        public string s9;
        public string s10;
    }

    #endregion

    public enum MenuType
    {
        /// <summary>
        /// Implicit values 0 to 4, so inserting a member before Other renumbers the ones after it
        /// and changes the meaning of any stored number.
        /// </summary>
        MainMenu,
        SubMenu1,
        SubMenu2,
        SubMenu3,
        Other
    }

    public enum StartTextType
    {
        /// <summary>
        /// Explicit values 1 to 11 with none at 0, so default(StartTextType) names no member; an
        /// int cast to this type keeps its number whether or not a member has it.
        /// </summary>
        ListenAndSay = 1,
        AnswerTheQuestions = 2,
        SayTheNumbers = 3,
        SpellTheSentences = 4,
        SpellTheWord = 5,
        GroupDiscussion = 6,
        ListenStory = 7,
        TellStory = 8,
        SayTheLetters = 9,
        SayTheYears = 10,
        ReadStory = 11
    }

    public enum NextBackType
    {
        Next,
        Back
    }

    public enum LessonType
    {
        /// <summary>
        /// Pdf is -1 and the rest run 1 to 31 with no 0, so default(LessonType) names no member,
        /// and a number outside this set still casts without error, giving an unnamed value.
        /// </summary>
        Pdf = -1,
        ImageAndInfo = 1,
        TextAndInfo = 2,
        ImageQuestionAnswer = 3,
        ImageQuestionYesNoAnswer = 4,
        TextAndInfoDelay = 5,
        ImageAndInfoPast = 6,
        ImageQuestionAnswerPast = 7,
        ImageQuestionYesNoAnswerPast = 8,
        ImageAndInfoStoriesSubtitle = 9,
        ImageAndInfoStoriesNoSubtitle = 10,
        PlusA = 11,
        PlusBD = 12,
        PlusC = 13,
        PlusE = 14,
        PlusF = 15,
        PlusG = 16,
        Test = 17,
        OpenEndedStories = 18,
        IrregularVerbs = 19,
        OralTencePractice = 20,
        BasicStories = 21,
        BasicStoriesText = 22,
        Game1 = 23,
        Game2 = 24,
        Game3 = 25,
        Game4 = 26,
        Game5 = 27,
        StoriesGame4 = 28,
        Game6 = 29,
        Game7 = 30,
        Game8 = 31
    }

    public enum UserType
    {
        /// <summary>
        /// Implicit values from Passive 0 to Free 3; reordering changes any stored number.
        /// </summary>
        Passive,
        Active,
        Subs,
        Free
    }


    [System.Serializable]
    public class SesKaynak
    {
        /// <summary>
        /// Wraps one AudioSource so it can sit in a serialized list or array field.
        /// </summary>
        public AudioSource sesKaynak;
    }
}
