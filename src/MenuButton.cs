/*
 * Drives one menu button: two FillButton overloads load its labels and ids, and the rest keeps its
 * lock icon, percentage text, fill bar and check mark in line with the user type, remote lock
 * settings and saved progress. OnEnable applies the subtitle and percentage settings at once and
 * subscribes to settings, data, lesson and activation events, so the button refreshes itself
 * later. CheckButton runs CheckLock and then CheckLessonControl. CheckLessonControl ends with
 * CheckLock, so the lock state is decided after progress is drawn. Lock, UnLock and
 * CheckPercentageSetting share kilitli and isChecked to decide what stays visible.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public CaltarelConstants.MenuType dugmeTuru;
    public bool dersDugmesi;
    public Text menuYazi;
    public Text altYazi;
    public Text rakamYazi;
    public Image onayGrafik;
    public GameObject lockImage;
    public Image fillBar;
    internal int kategori_id;
    internal int siran_no;
    internal int menu_id;
    internal int altmenu_id;
    internal int enaltmenu_id;
    internal int icerik_id;
    /// <summary>
    /// 1 means locked and 0 unlocked; Lock and UnLock rewrite it, so for Free users it keeps
    /// whatever the last call set.
    /// </summary>
    internal int kilitli;
    internal int durum;
    internal bool isChecked;

    /// <summary>
    /// Grade level this button needs; TryUnLock compares it with ApplicationManager.gradeLevel.
    /// </summary>
    int seviye;
    /// <summary>
    /// Both settings are applied here because the events below only report later changes. Each
    /// subscription is removed in OnDisable, so a disabled button gets no callbacks.
    /// </summary>
    private void OnEnable()
    {
        CheckSubtitleSetting();
        CheckPercentageSetting();
        SettingsPanel.subtitleSettingChanged += CheckSubtitleSetting;
        DataManager.checkMenues += CheckLessonControl;
        BaseLesson.checkMenues += CheckLessonControl;
        ApplicationManager.applicationActivated += TryUnLock;
        ApplicationManager.applicationChecked += TryUnLock;
        ActivationPanel.applicationActivated += CheckLessonControl;
    }
    private void OnDisable()
    {
        SettingsPanel.subtitleSettingChanged -= CheckSubtitleSetting;
        DataManager.checkMenues -= CheckLessonControl;
        BaseLesson.checkMenues -= CheckLessonControl;
        ApplicationManager.applicationActivated -= TryUnLock;
        ApplicationManager.applicationChecked -= TryUnLock;
        ActivationPanel.applicationActivated -= CheckLessonControl;
    }

    void CheckSubtitleSetting()
    {
        altYazi.gameObject.SetActive(Singleton<SettingsManager>.Instance.subTitle);
    }
    void CheckPercentageSetting()
    {
        // For non-Active users the percentage and bar stay hidden whatever the setting says. For
        // Active users the showPercentage setting decides, and a checked button keeps its check
        // mark in place of the percentage.
        if(Singleton<ApplicationManager>.Instance.userType != CaltarelConstants.UserType.Active)
        {
            if(rakamYazi != null)
                rakamYazi.gameObject.SetActive(false);
            if (fillBar != null)
                fillBar.transform.parent.gameObject.SetActive(false);
            return;
        }
        if (rakamYazi != null)
            rakamYazi.gameObject.SetActive(Singleton<SettingsManager>.Instance.showPercentage && !isChecked);
        if (fillBar != null)
            fillBar.transform.parent.gameObject.SetActive(Singleton<SettingsManager>.Instance.showPercentage);
    }

    /// <summary>
    /// Fills a category-level button: every id below the category is reset to 0. Here _name goes to
    /// the main label and _gorunen_isim to the subtitle.
    /// </summary>
    public void FillButton(int _kategori_id, string _name, string _gorunen_isim, int kilit)
    {
        kilitli = kilit;
        menuYazi.text = Singleton<LanguageManager>.Instance.CheckRTL(_name.Trim());
        altYazi.text = Singleton<LanguageManager>.Instance.CheckRTL(_gorunen_isim.Trim());
        // The GameObject is renamed to the shown text after RTL handling, so its hierarchy name
        // follows the language.
        name = menuYazi.text;
        kategori_id = _kategori_id;
        menu_id = 0;
        altmenu_id = 0;
        enaltmenu_id = 0;
        icerik_id = 0;
    }

    /// <summary>
    /// Fills a button for a deeper menu level or a lesson. Here _gorunen_isim goes to the main
    /// label and _menuYazi to the subtitle. The ids, sira number and seviye set here are what the
    /// lock and progress checks read later.
    /// </summary>
    public void FillButton(CaltarelConstants.MenuType menuType, Color renk, Sprite sprite, int kategoriid, int _menu_id, int _altmenu_id, int _enaltmenu_id, int _sira_no, string _menuYazi, string _gorunen_isim, int _icerik_id, int kilit, int _durum, int _seviye, bool dersdugme)
    {
        kilitli = kilit;
        seviye = _seviye;
        dugmeTuru = menuType;
        // The colour's alpha is forced to 1, so the percentage text is never drawn see-through.
        renk.a = 1;
        onayGrafik.sprite = sprite;
        rakamYazi.color = renk;
        menuYazi.text = Singleton<LanguageManager>.Instance.CheckRTL(_gorunen_isim.Trim());
        altYazi.text = Singleton<LanguageManager>.Instance.CheckRTL(_menuYazi.Trim());
        name = menuYazi.text;
        siran_no = _sira_no;
        kategori_id = kategoriid;
        menu_id = _menu_id;
        altmenu_id = _altmenu_id;
        enaltmenu_id = _enaltmenu_id;
        icerik_id = _icerik_id;
        durum = _durum;
        dersDugmesi = dersdugme;
    }

    /// <summary>
    /// Free users follow the stored kilitli flag, Subs users are always unlocked, and any other
    /// type goes through the remote-config checks in TryUnLock.
    /// </summary>
    void CheckLock()
    {
        if(Singleton<ApplicationManager>.Instance.userType == CaltarelConstants.UserType.Free) {
            if (kilitli == 1)
                Lock();
            else
                UnLock();
        }
        else if(Singleton<ApplicationManager>.Instance.userType == CaltarelConstants.UserType.Subs)
        {
            UnLock();
        }
        else
        {
            TryUnLock();
        }        
    }
    /// <summary>
    /// Besides showing the lock icon, hides the percentage and bar for Active users. UnLock brings
    /// them back through CheckPercentageSetting.
    /// </summary>
    void Lock()
    {
        lockImage.SetActive(true);
        kilitli = 1;
        if (Singleton<ApplicationManager>.Instance.userType == CaltarelConstants.UserType.Active)
        {
            if (rakamYazi != null)
                rakamYazi.gameObject.SetActive(false);
            if (fillBar != null)
                fillBar.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Buttons of type Other skip both remote checks and end up unlocked. The grade check locks
    /// when gradeLevel is below seviye, for example gradeLevel 5 with seviye 7.
    /// </summary>
    void TryUnLock(){
        if (Singleton<ApplicationManager>.Instance.userType == CaltarelConstants.UserType.Subs)
        {
            UnLock();
            return;
        }
        bool lockBtn = false;
        if (dugmeTuru != CaltarelConstants.MenuType.Other)
        {
            if(Singleton<ConfigRemoteManager>.Instance.IsLockButtonSchool() && Singleton<ConfigRemoteManager>.Instance.IsLockButtonGradeLevel()){
                Debug.Log("Lock Button Grade Level System Ckeckig");
                if (Singleton<ApplicationManager>.Instance.gradeLevel >= seviye)
                {
                    Debug.Log("Lock Button Grade Level System UNLOCK");
                    UnLock();
                }
                else
                {
                    Debug.Log("Lock Button Grade Level System LOCK");
                    Lock();
                    // lockBtn records any lock, so a later UnLock from the after-lesson check
                    // can't undo it. The final block then sets the combined result: locked if
                    // either check locked.
                    lockBtn = true;
                }
            }
            if(Singleton<ConfigRemoteManager>.Instance.IsLockButtonAfterLessonSchool() && Singleton<ConfigRemoteManager>.Instance.IsLockButtonAfterLessonGradeLevel()){
                Debug.Log("Lock Button After Lesson System Ckeckig");
                if(Singleton<MenuManager>.Instance.IsLock(dugmeTuru, siran_no, menu_id, "", altmenu_id,enaltmenu_id,icerik_id)){
                    Debug.Log("Lock Button After Lesson System LOCK");
                    Lock();
                    lockBtn = true;
                }
                else
                {
                    Debug.Log("Lock Button After Lesson System UNLOCK");
                    UnLock();
                }
            }
        }
        if (!lockBtn)
        {
            UnLock();
        }
        else
        {
            Lock();
        }
    }
    void UnLock()
    {
        lockImage.SetActive(false);
        kilitli = 0;
        // Restores the percentage and bar that Lock may have hidden, under the current setting and
        // isChecked.
        CheckPercentageSetting();
    }

    public void CheckButton()
    {
        CheckLock();
        CheckLessonControl();
    }

    #region Event Trigger

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    #endregion

    /// <summary>
    /// Draws progress only for Active users and for buttons not of type Other, and only once the
    /// user content list has been loaded. The optional flag lets it match the event signatures; it
    /// is not read.
    /// </summary>
    void CheckLessonControl(bool deviceChanged = false)
    {
        if(Singleton<ApplicationManager>.Instance.userType != CaltarelConstants.UserType.Active)
        {
            return;
        }
        if(dugmeTuru == CaltarelConstants.MenuType.Other)
        {
            return;
        }
        DataManager.DataClass data = Singleton<DataManager>.Instance.userData;
        if(data.userContent.list == null)
        {
            return;
        }
        if(dersDugmesi)
        {
            // A lesson button is looked up by its four ids only. The stored record is compared
            // with == against this value.
            DataManager.MenuData md = new DataManager.MenuData()
            {
                kategori_id = kategori_id,
                menu_id = menu_id,
                alt_menu_id = altmenu_id,
                en_alt_menu_id = enaltmenu_id,
            };
            if (data.userContent.list.Any(m => m == md))
            {
                ShowCheck();
                FillBar(1);
            }
            else
            {
                // The key joins the four ids with "_", so kategori 1, menu 2, alt 0, en alt 5 gives
                // "LessonPercentage:1_2_0_5". A stored value of exactly 1 is treated as a finished
                // lesson.
                string key = "LessonPercentage:"+kategori_id.ToString()+"_"+menu_id.ToString()+"_"+altmenu_id.ToString()+"_"+enaltmenu_id.ToString();
                if(PlayerPrefs.GetFloat(key, 0) != 1)
                {
                    FillBar(PlayerPrefs.GetFloat(key));
                }
                else{
                    ShowCheck();
                    FillBar(1);
                }
            }
        }
        else
        {
            // SubMenu1 progress is the number of distinct done chapters under this category and
            // menu, divided by how many menues3 entries exist there. When menues3 has none, it is
            // divided by the menues2 count instead.
            if(dugmeTuru == CaltarelConstants.MenuType.SubMenu1)
            {
                int submenu1Count = Singleton<RemoteManager>.Instance.menues2.list.Where(m => m.kategori_id == kategori_id && m.menu_id == menu_id).ToList().Count;
                int submenu2Count = Singleton<RemoteManager>.Instance.menues3.list.Where(m => m.kategori_id == kategori_id && m.menu_id == menu_id).ToList().Count;
                List<DataManager.MenuData> dataList = data.userContent.list.Where(c => c.kategori_id == kategori_id && c.menu_id == menu_id).ToList();
                List<DataManager.MenuData> checkedList = new List<DataManager.MenuData>();
                foreach (DataManager.MenuData doneChapter in dataList)
                {
                    // The copy blanks baslangic, bitis and sure, so repeat records of the same
                    // chapter produce the same value and checkedList keeps one per id set.
                    DataManager.MenuData md = new DataManager.MenuData()
                    {
                        kategori_id = doneChapter.kategori_id,
                        menu_id = doneChapter.menu_id,
                        alt_menu_id = doneChapter.alt_menu_id,
                        en_alt_menu_id = doneChapter.en_alt_menu_id,
                        baslangic = "",
                        bitis = "",
                        sure = 0
                    };
                    if (!checkedList.Any(m => m == md))
                    {
                        checkedList.Add(new DataManager.MenuData()
                        {
                            kategori_id = doneChapter.kategori_id,
                            menu_id = doneChapter.menu_id,
                            alt_menu_id = doneChapter.alt_menu_id,
                            en_alt_menu_id = doneChapter.en_alt_menu_id,
                            baslangic = "",
                            bitis = "",
                            sure = 0
                        });
                    }                    
                }
                int unlockedListCount = checkedList.Count;
                // Example: no menues3 entries, 4 menues2 entries and 3 distinct done chapters give
                // FillBar(0.75), shown as "%75", with no check mark. With 4 done it is checked and
                // full.
                if (submenu2Count == 0)
                {
                    if (unlockedListCount == submenu1Count)
                    {
                        ShowCheck();
                    }
                    FillBar( (float) unlockedListCount / (float) submenu1Count);
                }
                else
                {
                    if (unlockedListCount == submenu2Count)
                    {
                        ShowCheck();
                    }
                    FillBar( (float) unlockedListCount / (float) submenu2Count);
                }
            }
            // Same count as above, but one level deeper: it is filtered by alt_menu_id too, and
            // the denominator is always the matching menues3 entries.
            if(dugmeTuru == CaltarelConstants.MenuType.SubMenu2)
            {
                int submenu2Count = Singleton<RemoteManager>.Instance.menues3.list.Where(m => m.kategori_id == kategori_id && m.menu_id == menu_id && m.alt_menu_id == altmenu_id).ToList().Count;
                List<DataManager.MenuData> dataList = data.userContent.list.Where(c => c.kategori_id == kategori_id && c.menu_id == menu_id && c.alt_menu_id == altmenu_id).ToList();
                List<DataManager.MenuData> checkedList = new List<DataManager.MenuData>();
                foreach (DataManager.MenuData doneChapter in dataList)
                {
                    DataManager.MenuData md = new DataManager.MenuData()
                    {
                        kategori_id = doneChapter.kategori_id,
                        menu_id = doneChapter.menu_id,
                        alt_menu_id = doneChapter.alt_menu_id,
                        en_alt_menu_id = doneChapter.en_alt_menu_id,
                        baslangic = "",
                        bitis = "",
                        sure = 0
                    };
                    if (!checkedList.Any(m => m == md))
                    {
                        checkedList.Add(new DataManager.MenuData()
                        {
                            kategori_id = doneChapter.kategori_id,
                            menu_id = doneChapter.menu_id,
                            alt_menu_id = doneChapter.alt_menu_id,
                            en_alt_menu_id = doneChapter.en_alt_menu_id,
                            baslangic = "",
                            bitis = "",
                            sure = 0
                        });
                    }                    
                }
                int unlockedListCount = checkedList.Count;
                if (unlockedListCount == submenu2Count)
                    ShowCheck();
                FillBar( (float) unlockedListCount / (float) submenu2Count);
            }            
        }
        // Redone after progress is drawn, because Lock hides the percentage and bar that FillBar
        // and ShowCheck have just set.
        CheckLock();
    }

    /// <summary>
    /// isChecked stays true afterwards and makes CheckPercentageSetting keep the percentage hidden
    /// in favour of the check mark.
    /// </summary>
    void ShowCheck()
    {
        isChecked = true;
        onayGrafik.gameObject.SetActive(true);
        rakamYazi.gameObject.SetActive(false);
    }

    /// <summary>
    /// Takes a 0–1 fraction. The label rounds it to a whole percent, so 0.756 shows "%76", and the
    /// image fill uses the raw value.
    /// </summary>
    void FillBar(float v)
    {
        rakamYazi.text = "%"+(v*100).ToString("0");
        fillBar.fillAmount = v;
    }
}
