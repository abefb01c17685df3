using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using static CaltarelConstants;
/// <summary>
/// Oyun içindeki menülerin oluşturmasına ve file upload, lock kontrolleri, load upload süreçlerini koordine  eden Manager
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    #region Variables

    /// <summary>
    /// Projede desteklenen diller için menü listesi
    /// </summary>
    [SerializeField] private List<LanguageMenuClass> languageMenus;

    #region Managers

    [Header("Managers")]
    /// <summary>
    /// Uygulamayı Yöneten Manager
    /// </summary>
    private ApplicationManager applicationManager;
    /// <summary>
    /// Kullanıcı ve cihaz aktivasyonunu kotrolu yapar
    /// </summary>
    private ActivationManager activationManager;
    private RemoteManager remoteManager;
    /// <summary>
    /// kullanıcıya mesaj gösterrimeyi kontrol eden Manager
    /// </summary>
    private MessageManager messageManager;
    /// <summary>
    /// sesleri çalınmasını kontrol eden Manager
    /// </summary>
    private SoundManager soundManager;
    private IapManager iapManager;
    /// <summary>
    /// Oyun ekranlarını oluşturan Manager
    /// </summary>
    private LessonManager lessonManager;
    /// <summary>
    /// resim ve ses dosyalarını indiren Manager
    /// </summary>
    private DownloadManager downloadManager;
    /// <summary>
    /// kısa metinleri indiren Manager
    /// </summary>
    private Base64Manager base64Manager;
    /// <summary>
    /// uygulamanın ayarları ile ilgili Manager
    /// </summary>
    private SettingsManager settingsManager;
    /// <summary>
    /// projede desteklenen dillerle ile ilgilenen Manager
    /// </summary>
    private LanguageManager languageManager;
    /// <summary>
    /// Uygulama içindeki remote file dosyalarını indiren Manager
    /// </summary>
    private ConfigRemoteManager configRemote;
    #endregion

    /// <summary>
    /// Ekrandaki ölçüleri büyütürken kış ders içerikleri sanal olarak listes ekler, download işlemi başlar ve ilk dersi açar. Bu değişken aktif olarak aktif ders olmadığını bildirir
    /// </summary>
    internal bool virtualLesson;
    /// <summary>
    /// Ekrandaki ölçüleri büyütürken kış ders içerikleri sanal olarak listes ekler, download işlemi başlar ve ilk dersi açar. Bu değişken aktif olarak aktif ders olmadığını bildirir
    /// Eğer işlemi iptal edersek bu olay gerçekleşmiş gibi ana menüye döneriz.
    /// </summary>
    internal bool virtualBreak;
    /// <summary>
    /// Dokunulabilecek menü ve alt menüler eğer bir işlemde iken açık kalır ve kullanıcı tıklamaya devam ederse işlemlerin bitmesini arttırarak kurulan menü popuplarının kapanmasına bekler
    /// </summary>
    [SerializeField] private GameObject lockPanel;

    /// <summary>
    /// Tasarıma hazırlanan fotoğraf, renk ve nesnelerin depolandığı sınıf
    /// </summary>
    [System.Serializable]
    public class MenuUI
    {
        public List<mainMenuButtonClass> anaMenuDugme;
        public Color altYaziBar;
        public Sprite anaMenuDugmeSprite;
        public Sprite altMenuDugmeSprite;
        public Sprite baslikSprite;
        public Sprite onaySprite;
        public Sprite geriDugmeSprite;
        public Sprite altYaziSprite;
        public Sprite sesDugmeSprite;
        public Sprite bitirDugmeSprite;
        public Sprite okDugmeSprite;
        public Sprite cerceveSprite;
        public Sprite yenidenOyneSprite;
        public Sprite bosSprite;
        public Sprite yardimSprite;
        public Sprite playSprite;
        public Sprite pauseSprite;
        public Sprite kaydetSprite;
        public Sprite dinleSprite;
    }

    /// <summary>
    /// Spirte nesnelerini taşıyan lıst
    /// </summary>
    [SerializeField] public List<MenuUI> menuUi;
    [Header("Menu Settings")]
    /// <summary>
    /// Bir bölümdeki max. içerik sayıs
    /// </summary>
    [SerializeField] private int birSayfadakiMenuAdet = 15;

    [Header("Prefabs")]
    /// <summary>
    /// Oyun içindeki içeriklerin nesnelerini taşıyan prefab
    /// </summary>
    [SerializeField] private GameObject oyunDugmePrefab;
    /// <summary>
    /// Ana menü de birden fazla sayfanın bulunduğu bölümün menülerini taşıyan prefab
    /// </summary>
    [SerializeField] private GameObject anaSafyalarKutusuPrefab;
    /// <summary>
    /// Alt menü de birden fazla sayfanın bulunduğu bölümün menülerini taşıyan prefab
    /// </summary>
    [SerializeField] private GameObject altSafyalarKutusuPrefab;
    /// <summary>
    /// Menülerin kaç adım olduğunu gösteren worm
    /// </summary>
    [SerializeField] private GameObject sayfaGostericiPrefab;
    /// <summary>
    /// Ana menüdeki menüleri nesnelerini taşıyan prefab
    /// </summary>
    [SerializeField] private GameObject anaMenuDugmePrefab;
    /// <summary>
    /// Alt derste kapalı konuları gösteren menüleri nesnelerini taşıyan prefab
    /// </summary>
    [SerializeField] private GameObject altMenuDugmePrefab;
    /// <summary>
    /// The back buttons of all levels take the back sprite of the chosen category when a level is
    /// built.
    /// </summary>
    [SerializeField] private GameObject[] altMenuGeriDugmeleri;
    [Header("Panels")]
    
    [SerializeField] private MoveSmooth holder;
    public GameObject ui;
    /// <summary>
    /// Ana Menülerin oluşturulacağı ekran
    /// </summary>
    [SerializeField] private GameObject girisPaneli;
    /// <summary>
    /// Ana derste açılan ilk alt derslerin oluşturulacağı ekran
    /// </summary>
    [SerializeField] private GameObject altMenuIcerikleriPaneli;
    /// <summary>
    /// Ana derste açılan 2. ve daha ilerisindeki seçeneklerinin altında açık ders olmayanlar gösteren ekran
    /// </summary>
    [SerializeField] private GameObject altMenu1IcerikleriPaneli;
    /// <summary>
    /// Ana derste açılan alt seçeneklerinin altında açık ders olmayanlar gösteren ekran
    /// </summary>
    [SerializeField] private GameObject altMenu2IcerikleriPaneli;

    [Header("SubMenu")]
    /// <summary>
    /// İlk alt menülerin başlık grafiği
    /// </summary>
    [SerializeField] private Image altMenuGrafik;
    /// <summary>
    /// İlk alt menülerin başlık kutusu
    /// </summary>
    [SerializeField] private Text altMenuBaslik;
    /// <summary>
    /// İlk alt menülerin içeriği
    /// </summary>
    [SerializeField] private GameObject altMenukayanSayfalarKutusu;
    /// <summary>
    /// İlk alt menülerin sayfa gösterici
    /// </summary>
    [SerializeField] private GameObject altMenusayfaGostericiKutusu;

    [Header("SubMenu1")]
    /// <summary>
    /// ilk alt de digter alt menülerin başlık grafiği
    /// </summary>
    [SerializeField] private Image altMenu1Grafik;
    /// <summary>
    /// ilk alt de digter alt menülerin başlık kutusu
    /// </summary>
    [SerializeField] private Text altMenu1Baslik;
    /// <summary>
    /// ilk alt de digter alt menülerin içeriği
    /// </summary>
    [SerializeField] private GameObject altMenu1kayanSayfalarKutusu;
    /// <summary>
    /// ilk alt de digter alt menülerin sayfa gösterici
    /// </summary>
    [SerializeField] private GameObject altMenu1sayfaGostericiKutusu;

    [Header("SubMenu2")]
    /// <summary>
    /// ilk alt de diger alt menülerin başlık grafiği
    /// </summary>
    [SerializeField] private Image altMenu2Grafik;
    /// <summary>
    /// ilk alt de diger alt menülerin başlık kutusu
    /// </summary>
    [SerializeField] private Text altMenu2Baslik;
    /// <summary>
    /// ilk alt de diger alt menülerin içeriği
    /// </summary>
    [SerializeField] private GameObject altMenu2kayanSayfalarKutusu;
    /// <summary>
    /// ilk alt de diger alt menülerin sayfa gösterici
    /// </summary>
    [SerializeField] private GameObject altMenu2sayfaGostericiKutusu;
    /// <summary>
    /// This is rebuilt on every CreateVirtualMenu call from all three menu levels, before
    /// filtering.
    /// </summary>
    private List<MenuClass> allMenuList;
    /// <summary>
    /// Download, Referans için bize laızm olan sanal menü listesi
    /// </summary>
    public List<MenuClass> menuList;
    #endregion
    #region Menu Variable
    /// <summary>
    /// seçilen ana menle de olacak rengin tutulduğu değişken
    /// </summary>

    private Color renk;
    /// <summary>
    /// Menu elemanlarının geçici nesneleri
    /// </summary>
    private GameObject geciciSayfalarKutusu;
    private GameObject geciciSayfaGostericisi;
    /// <summary>
    /// These point at the panel pieces of the level being built. If tur matches none of the three
    /// branches, they keep the previous level's pieces.
    /// </summary>
    private GameObject amksk;
    private GameObject amsgk;
    private Image amg;
    private Text amb;
    private string head;
    /// <summary>
    /// Ekranın menüyü gösterrimesine hangi manuel olduğunu bulmak için aranan referansı tutan değişkenler
    /// </summary>
    internal int siraid, kategoriid, menuid, altmenuid, enaltmenuid, icerikid, dersid;
    /// <summary>
    /// These lesson fields are copied from Info on each pick and keep their values until the next
    /// pick.
    /// </summary>
    internal LessonType kalip;
    
    internal string bolum, klasorAdi;
    internal int sirali;    
    internal string youtubeAdres;
    internal StartTextType giris_metin;
    internal int seviye;
    
    #endregion

    /// <summary>
    /// Sanal dersleri ayarlayır. Eşitlenmiş düğmelerin bulunduğu listeyi tutar. Sanal liste jsonuna ekle
    /// </summary>
    private int virtualcounter;
    /// <summary>
    /// Animasyon eniş kalkışlarla ilgili düğmelerlerin olduğu liste
    /// </summary>
    public List<MenuButton> lessonButtons;
    /// <summary>
    /// Ekran işlemlerine bağlı eventlar
    /// </summary>
    public static UnityAction mainMenuCreated;
    /// <summary>
    ///  Seçilen Dile göre aktif paneli getirir
    /// </summary>
    void Start()
    {
        applicationManager = Singleton<ApplicationManager>.Instance;
        activationManager = Singleton<ActivationManager>.Instance;
        messageManager = Singleton<MessageManager>.Instance;
        remoteManager = Singleton<RemoteManager>.Instance;
        soundManager = Singleton<SoundManager>.Instance;
        iapManager = Singleton<IapManager>.Instance;
        lessonManager = Singleton<LessonManager>.Instance;
        downloadManager = Singleton<DownloadManager>.Instance;
        base64Manager = Singleton<Base64Manager>.Instance;
        settingsManager = Singleton<SettingsManager>.Instance;
        languageManager = Singleton<LanguageManager>.Instance;
        configRemote = Singleton<ConfigRemoteManager>.Instance;
        girisPaneli.transform.position = new Vector3(0, 0, 0);
        // The panels are stacked one screen height apart below the main menu, in level order.
        // MoveSmooth targets in CreateSubMenues and BackMenu depend on this spacing.
        altMenuIcerikleriPaneli.transform.position = new Vector3(0, -Screen.height, 0); ;
        altMenu1IcerikleriPaneli.transform.position = new Vector3(0, -Screen.height*2, 0); ;
        altMenu2IcerikleriPaneli.transform.position = new Vector3(0, -Screen.height*3, 0); ;
        lockPanel.SetActive(false);
        foreach (var n in languageMenus)
        {
            // Only the menu for the current language is left active.
            if(n.language == languageManager.caltarelLanguage)
            {
                n.menu.SetActive(true);
            }
            else
            {
                n.menu.SetActive(false);
            }
        }

    }
    /// <summary>
    /// remote fileden kategorileri gösteren ekran için oluşturan method
    /// </summary>
    public void FillCategories()
    {
        foreach(Category categoryItem in remoteManager.categories.list)
        {
            // Category sira_no is 1-based and indexes menuUi, so menuUi needs an entry for the
            // highest sira_no. Each entry needs a button for the current language, or [0] throws.
            MenuButton btn = menuUi[categoryItem.sira_no - 1].anaMenuDugme.Where(m => m.language == languageManager.caltarelLanguage).ToList()[0].mainMenuButton;
            btn.gameObject.GetComponent<Image>().sprite = menuUi[categoryItem.sira_no - 1].anaMenuDugmeSprite;
            btn.FillButton(categoryItem.kategori_id,categoryItem.kategori_adi,categoryItem.gorunen_isim,categoryItem.kilit);
            // The listener reads categoryItem from this iteration, so each button opens its own
            // category.
            btn.gameObject.GetComponent<Button>().onClick.AddListener(() => { ClickedMainMenu(btn,  categoryItem.kategori_id, categoryItem.kategori_adi,categoryItem.sira_no); });
            btn.CheckButton();
        }
        Debug.Log("<color=green>Category menu has been filled.</color>");

        mainMenuCreated ?.Invoke();
    }
    /// <summary>
    /// Menü turune göre alt menüleri oluşturan method
    /// </summary>
    /// <param name="tur">Menü türü</param>
    private void CreateSubMenues(MenuType tur) 
    {
        Menues menuler = new Menues();
        int bolum = 0;
        if(tur == MenuType.SubMenu1)
        {
            bolum = 1;
            // Only items with durum 1 are shown, in sira_no order. The first level is filtered by
            // category alone.
            menuler.list = remoteManager.menues1.list.Where(m => m.kategori_id == kategoriid && m.durum == 1).OrderBy(m => m.sira_no).ToArray();
            amksk = altMenukayanSayfalarKutusu;
            amsgk = altMenusayfaGostericiKutusu;
            amg = altMenuGrafik;
            amb = altMenuBaslik;
        }
        else if (tur == MenuType.SubMenu2)
        {
            bolum = 2;
            // The second level also needs the menuid set by the click on the first level.
            menuler.list = remoteManager.menues2.list.Where(m => m.kategori_id == kategoriid && m.menu_id == menuid && m.durum == 1).OrderBy(m => m.sira_no).ToArray();
            amksk = altMenu1kayanSayfalarKutusu;
            amsgk = altMenu1sayfaGostericiKutusu;
            amg = altMenu1Grafik;
            amb = altMenu1Baslik;
        }
        else if(tur == MenuType.SubMenu3)
        {
            bolum = 3;
            // The third level needs kategoriid, menuid and altmenuid, all set by earlier clicks.
            menuler.list = remoteManager.menues3.list.Where(m => m.kategori_id == kategoriid && m.menu_id == menuid && m.alt_menu_id == altmenuid && m.durum == 1).OrderBy(m => m.sira_no).ToArray();
            amksk = altMenu2kayanSayfalarKutusu;
            amsgk = altMenu2sayfaGostericiKutusu;
            amg = altMenu2Grafik;
            amb = altMenu2Baslik;
        }
        CleanMenu(amksk,amsgk,altSafyalarKutusuPrefab);
        // siraid is the 1-based sira_no of the chosen category, so category 1 uses menuUi[0]. All
        // sub-levels take their colour and sprites from it.
        renk = menuUi[siraid - 1].altYaziBar;
        amg.sprite = menuUi[siraid - 1].baslikSprite;
        amksk.GetComponent<PageMover>().passiveColor = renk;
        for (int i = 0; i < altMenuGeriDugmeleri.Length; i++)
        {
            altMenuGeriDugmeleri[i].GetComponent<Image>().sprite = menuUi[siraid - 1].geriDugmeSprite;
        }
        int sira = 0;
        int sayfa = 1;
        lessonButtons = new List<MenuButton>();
        foreach (MenuClass n in menuler.list)
        {
            GameObject menuItem;
            // Buttons built from the game prefab keep the prefab's own sprite. Only the sub-menu
            // buttons take the category sprite.
            if (n.oyun == 1)
            {
                menuItem = CreateButton(oyunDugmePrefab);
            }
            else
            {
                menuItem = CreateButton(altMenuDugmePrefab);
                menuItem.GetComponent<Image>().sprite = menuUi[siraid - 1].altMenuDugmeSprite;
            }
            MenuButton btn = menuItem.GetComponent<MenuButton>();
            lessonButtons.Add(btn);
            bool isLesson = false;
            // An item with a non-zero icerik_id is a lesson and goes to the lesson checks. An item
            // with icerik_id 0 opens the next menu level.
            if (n.icerik_id != 0)
            {
                // Each foreach iteration has its own n, so every listener keeps the ids of its own
                // item.
                menuItem.GetComponent<Button>().onClick.AddListener(() => { ClickedLessonMenu(btn, n.menu_id, n.alt_menu_id, n.en_alt_menu_id, n.icerik_id, n.sira_no); });
                isLesson = true;
            }
            else
            {
                menuItem.GetComponent<Button>().onClick.AddListener(() => { ClickedSubMenu(btn, n.menu_id, n.alt_menu_id, n.en_alt_menu_id, n.icerik_id, n.gorunen_isim, tur, n.sira_no); });
                isLesson = false;
            }

            List<Info> dersNotlari = remoteManager.infos.list.Where(i => i.icerik_id == n.icerik_id).ToList();
            btn.FillButton(tur, renk, menuUi[siraid - 1].onaySprite, kategoriid, n.menu_id, n.alt_menu_id, n.en_alt_menu_id, n.sira_no, n.menu_adi, n.gorunen_isim, n.icerik_id, n.kilit, n.durum, n.seviye, isLesson);
            menuItem.transform.SetParent(geciciSayfalarKutusu.transform);
            menuItem.transform.localScale = Vector3.one;
            sira++;

            // A new page starts after every birSayfadakiMenuAdet buttons, so that value must be
            // above zero. With 15 per page, buttons 1-15 go on page 1 and button 16 opens page 2.
            if (sira % birSayfadakiMenuAdet == 0)
            {
                float pWidth = geciciSayfalarKutusu.GetComponent<RectTransform>().rect.width;
                geciciSayfalarKutusu = Instantiate(altSafyalarKutusuPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                geciciSayfalarKutusu.transform.SetParent(amksk.transform);
                geciciSayfalarKutusu.GetComponent<RectTransform>().offsetMin = new Vector2(0, 90);
                geciciSayfalarKutusu.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
                // Each new page sits one page width further right. With a width of 800, the third
                // page (sayfa 2) is at x 1600.
                geciciSayfalarKutusu.transform.localPosition = new Vector3(pWidth * sayfa, 0, 0);

                geciciSayfaGostericisi = Instantiate(sayfaGostericiPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                geciciSayfaGostericisi.transform.SetParent(amsgk.transform);
                geciciSayfaGostericisi.transform.localScale = new Vector3(1, 1, 1);
                geciciSayfalarKutusu.transform.localScale = new Vector3(1, 1, 1);
                amksk.GetComponent<PageMover>().pagesButtons.Add(geciciSayfaGostericisi);
                sayfa++;
            }
        }
        // Each built level is pushed and order advances, so after SubMenu2 is built order is 1.
        // BackMenu undoes one step at a time.
        buttonsList.Add(lessonButtons);
        order += 1;
        CheckLastPage(sayfa, amksk, amsgk);
        // head must be set before this method is called, because the title is written only after
        // the buttons are built.
        amb.text = head;
        amksk.GetComponent<PageMover>().ResetPanel();
        // Level bolum is placed bolum screen heights below the main menu, so moving holder up by
        // that amount brings it into view.
        holder.MoveTarget(new Vector3(0, Screen.height * bolum, 0));
        Debug.Log($"<color=green>{tur} Created.</color>");
        // The lock panel was raised by the click that led here. It is lowered only once the level
        // is fully built.
        lockPanel.SetActive(false);
        foreach(var n in lessonButtons)
        {
            n.CheckButton();
        }
    }
    /// <summary>
    /// ek olarak bir nesne oluşturan method
    /// </summary>
    /// <param name="prefab">Elimizde ki prefab nesnesi</param>
    private GameObject CreateButton(GameObject prefab)
    {
        return Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
    }
    /// <summary>
    /// Ekran içindeki eski nesneleri temizlemek için kullandığımız method
    /// </summary>
    /// <param name="kayanSayfalarKutusu">Ana oyuna bağlı</param>
    /// <param name="sayfaGostericiKutusu">Ana oyuna bağlı</param>
    /// <param name="safyalarKutusuPrefab">Ana oyuna bağlı</param>
    private void CleanMenu(GameObject kayanSayfalarKutusu, GameObject sayfaGostericiKutusu, GameObject safyalarKutusuPrefab)
    {

        // Destroy only takes effect at the end of the frame, so childCount does not shrink inside
        // this loop and each child is visited once.
        for (int i = 0; i < kayanSayfalarKutusu.transform.childCount; i++)
        {
            Destroy(kayanSayfalarKutusu.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < sayfaGostericiKutusu.transform.childCount; i++)
        {
            Destroy(sayfaGostericiKutusu.transform.GetChild(i).gameObject);
        }

        kayanSayfalarKutusu.GetComponent<PageMover>().pagesButtons.Clear();
        // The first page is always created here, so CreateSubMenues can add buttons to
        // geciciSayfalarKutusu without checking for it.
        geciciSayfalarKutusu = Instantiate(safyalarKutusuPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        geciciSayfalarKutusu.transform.SetParent(kayanSayfalarKutusu.transform);
        geciciSayfalarKutusu.GetComponent<RectTransform>().offsetMin = new Vector2(0, 90);
        geciciSayfalarKutusu.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        geciciSayfalarKutusu.transform.localPosition = new Vector3(0, 0, 0);
        geciciSayfalarKutusu.transform.localScale = new Vector3(1, 1, 1);

        geciciSayfaGostericisi = Instantiate(sayfaGostericiPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        geciciSayfaGostericisi.transform.SetParent(sayfaGostericiKutusu.transform);
        geciciSayfaGostericisi.transform.localScale = new Vector3(1, 1, 1);
        geciciSayfalarKutusu.transform.localScale = new Vector3(1, 1, 1);
        kayanSayfalarKutusu.GetComponent<PageMover>().pagesButtons.Add(geciciSayfaGostericisi);

        // The first indicator starts in the active colour because ResetPanel shows page one.
        kayanSayfalarKutusu.GetComponent<PageMover>().pagesButtons[0].GetComponent<Image>().color = kayanSayfalarKutusu.GetComponent<PageMover>().activeColor;
    }
    /// <summary>
    /// Boş olan sayfayı kontrol ederek temizler
    /// </summary>
    /// <param name="sayfa">Eşitlenmiş düğmelerin bulunduğu liste</param>
    /// <param name="kayanSayfalarKutusu">Ana oyuna bağlı</param>
    /// <param name="sayfaGostericiKutusu">Ana oyuna bağlı</param>

    private void CheckLastPage(int sayfa, GameObject kayanSayfalarKutusu, GameObject sayfaGostericiKutusu)
    {
        // When the count is an exact multiple of the page size, the last page created by the loop
        // has no buttons. With 30 items, page 3 is empty and is removed, and sayfa drops from 3 to
        // 2. One indicator is removed with it, so there are as many indicators as pages.
        if (geciciSayfalarKutusu.transform.childCount == 0)
        {
            Destroy(geciciSayfalarKutusu);
            Destroy(kayanSayfalarKutusu.GetComponent<PageMover>().pagesButtons[0]);
            kayanSayfalarKutusu.GetComponent<PageMover>().pagesButtons.RemoveAt(0);
            sayfa--;
        }
        // With a single page, paging and its indicator row are turned off. Seven items give sayfa
        // 1.
        if (sayfa == 1)
        {
            kayanSayfalarKutusu.GetComponent<PageMover>().enabled = false;
            sayfaGostericiKutusu.SetActive(false);
        }
        else
        {
            kayanSayfalarKutusu.GetComponent<PageMover>().enabled = true;
            sayfaGostericiKutusu.SetActive(true);
        }
        kayanSayfalarKutusu.GetComponent<PageMover>().ResetPanel();
    }
    /// <summary>
    /// /// Ana menü de bir menü tıkladığında işlemleri kontrol eden method 
    /// </summary>
    /// <param name="_kategoriid">Tıklanan kategori Nesnesi</param>
    /// <param name="_head"></param>
    /// <param name="_sirano"></param>
    private void ClickedMainMenu(MenuButton menuButton,  int _kategoriid, string _head,int _sirano)
    {
        // A locked item opens purchase info for non-active users. For active users the click is
        // ignored.
        if (menuButton.kilitli == 1)
        {
            if (applicationManager.userType != UserType.Active)
            {
                CheckPlatformClick();
            }
            return;
        }
        lockPanel.SetActive(true);
        soundManager.PlayButtonClickSound();
        siraid = _sirano;
        kategoriid = _kategoriid;
        // The title is passed through CheckRTL before being stored, so right-to-left languages
        // display correctly.
        head = languageManager.CheckRTL( _head);
        CreateSubMenues(MenuType.SubMenu1);
    }
    /// <summary>
    /// typa göre bir alt menüye tıklandığında işlemleri kontrol eden method 
    /// </summary>
    /// <param name="_menuid"></param>
    /// <param name="_altmenuid"></param>
    /// <param name="_enaltmenuid"></param>
    /// <param name="_icerik_id"></param>
    /// <param name="_head"></param>
    /// <param name="tur">Tipe göre alt menüyü açan method</param>
    /// <param name="sira"></param>
    private void ClickedSubMenu(MenuButton menuButton, int _menuid, int _altmenuid, int _enaltmenuid, int _icerik_id, string _head, MenuType tur, int sira)
    {
        if (menuButton.kilitli == 1)
        {
            if (applicationManager.userType != UserType.Active)
            {
                CheckPlatformClick();
            }
            return;
        }
        if (applicationManager.userType == UserType.Active)
        {
            Normal_Progress_1(tur, _menuid, _head, _altmenuid, _enaltmenuid, _icerik_id);
        }
        else
        {
            Normal_Progress_1(tur, _menuid, _head, _altmenuid, _enaltmenuid, _icerik_id);
        }
    }
    /// <summary>
    /// Ders seçildiğinde yapılacak kontrolleri yapan method
    /// </summary>
    /// <param name="menuButton">Seçilen Buton</param>
    /// <param name="_menuid"></param>
    /// <param name="_altmenuid"></param>
    /// <param name="_enaltmenuid"></param>
    /// <param name="_icerik_id"></param>
    /// <param name="sira">Bir önceki dersi tamamlanmış mı kontrolü için gerekli değişken</param>
    private void ClickedLessonMenu(MenuButton menuButton, int _menuid, int _altmenuid, int _enaltmenuid, int _icerik_id, int sira)
    {
        if (menuButton.kilitli == 1)
        {
            if (applicationManager.userType != UserType.Active)
            {
                CheckPlatformClick();
            }
            return;
        }
        virtualLesson = false;
        lockPanel.SetActive(true);
        soundManager.PlayButtonClickSound();
        menuid = _menuid;
        altmenuid = _altmenuid;
        enaltmenuid = _enaltmenuid;
        icerikid = _icerik_id;
        if (Helpers.isInternetConnection())
        {
            // Subscribers, and users with an empty licence key, skip the activation check and
            // fetch the lesson at once.
            if(iapManager.isSubs)
            {
                ActivationCheckedDone();
                return;
            }
            if(string.IsNullOrEmpty(applicationManager.licencekey))
            {
                ActivationCheckedDone();
                return;
            }
            // Only a non-subscriber with a licence key waits for the activation result, which
            // arrives through the events hooked in CheckActivation.
            CheckActivation();
        }
        else
        {
            // With no connection, the lock panel is lowered here because no callback will come to
            // lower it.
            lockPanel.SetActive(false);
            applicationManager.isExitApp = false;
            messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_No_Internet")));
        }
    }
    /// <summary>
    /// Geri düğmesinden alt menüye bir önceki seçimi açan method
    /// </summary>
    public void BackMenu()
    {
        // The top list is removed before order is decremented, so order always indexes the last
        // list in buttonsList. At order -1 only the main menu is shown, and lessonButtons stays
        // cleared.
        buttonsList.RemoveAt(order);
        order -= 1;
        lessonButtons.Clear();
        if (order != -1)
        {
            lessonButtons = buttonsList[order];
        }
        soundManager.PlayButtonClickSound();
        // This moves the stack down one screen height, the reverse of the move in CreateSubMenues.
        // On a 1920-high screen, going back from SubMenu2 moves holder from 3840 to 1920.
        holder.GetComponent<MoveSmooth>().MoveTarget(new Vector3(0, holder.transform.position.y - Screen.height, 0));
        foreach (var n in lessonButtons)
        {
            n.CheckButton();
        }
    }
    /// <summary>
    ///  typa göre bir alt menüye tıklandığında işlemleri kontrol eden method 
    /// </summary>
    /// <param name="_menuid"></param>
    /// <param name="_altmenuid"></param>
    /// <param name="_enaltmenuid"></param>
    /// <param name="_icerik_id"></param>
    /// <param name="_head"></param>
    /// <param name="tur"></param>
    private void Normal_Progress_1(MenuType tur, int _menuid, string _head, int _altmenuid, int _enaltmenuid, int _icerik_id)
    {
        lockPanel.SetActive(true);
        soundManager.PlayButtonClickSound();
        menuid = _menuid;
        head = languageManager.CheckRTL( _head);
        altmenuid = _altmenuid;
        enaltmenuid = _enaltmenuid;
        icerikid = _icerik_id;
        // tur is the level of the clicked button, and the next level is built. SubMenu3 is passed
        // on unchanged, so a click there rebuilds the third level.
        if(tur == MenuType.SubMenu1)
        {
            tur = MenuType.SubMenu2;
        }
        else if (tur == MenuType.SubMenu2)
        {
            tur = MenuType.SubMenu3;
        }
        CreateSubMenues(tur);
    }
    /// <summary>
    /// Ders kilitli mi kontrolü yapan method
    /// </summary>
    /// <param name="tur"></param>
    /// <param name="sira"></param>
    /// <param name="_menuid"></param>
    /// <param name="_head"></param>
    /// <param name="_altmenuid"></param>
    /// <param name="_enaltmenuid"></param>
    /// <param name="_icerik_id"></param>
    /// <returns></returns>
    public bool IsLock(MenuType tur, int sira, int _menuid, string _head, int _altmenuid, int _enaltmenuid, int _icerik_id)
    {
        bool isExit = false;
        // sira is 1-based. The first item (sira 1 becomes 0) and the category buttons (sira_no 0)
        // are never locked.
        sira -= 1;
        if (sira > 0)
        {
            List<MenuButton> itemList = new List<MenuButton>();
            // Only the level currently shown, buttonsList[order], is searched, so order must be 0
            // or more here. Item 3 is unlocked only when a button with siran_no 2 exists there and
            // is checked. If no such button exists, the item counts as locked.
            foreach (var n in buttonsList[order])
            {
                if (n.siran_no == sira)
                {
                    if(n.isChecked == false)
                    {
                        break;
                    }
                    isExit = true;
                    break;
                }
            }
            if (isExit == true)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Kilit var mesajını panelde görünür yapar
    /// </summary>
    private void ShowLockMessage()
    {
        lockPanel.SetActive(false);
        applicationManager.isExitApp = false;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Not_Copmlated_After_Content")));
    }
    #region Automatic Process

    /// <summary>
    /// Download indikten sonra ders yükleme ve açma işlemin yapan methodlar
    /// </summary>
    private void CheckActivation()
    {
        activationManager.CheckActivation();
        // Both handlers detach both events, so whichever result arrives leaves no subscription
        // behind.
        ActivationManager.activationChecked += ActivationCheckedDone;
        ActivationManager.activationBreak += NoActivation;
    }

    private void CheckPlatformClick()
    {
        // Purchase info is shown only on Android, iOS and Mac. On any other platform, clicking a
        // locked item does nothing.
        switch(DeviceIdHelper.DevicePlatform)
        {
            case DevicePlatforms.Android:
                Singleton<IapManager>.Instance.IapInfo();
                break;
            case DevicePlatforms.IOS:
                Singleton<IapManager>.Instance.IapInfo();
                break;
            case DevicePlatforms.Mac:
                Singleton<IapManager>.Instance.IapInfo();
                break;
        }
    }
    /// <summary>
    /// ders verilerini alıp uyaraları ve kullanıcının dile göre bazı bilgileri kaydeden method
    /// </summary>
    private void ActivationCheckedDone()
    {
        // This also runs without a prior subscription. Removing a handler that was never added
        // does nothing.
        ActivationManager.activationChecked -= ActivationCheckedDone;
        ActivationManager.activationBreak -= NoActivation;
        // At least one Info with this icerik_id must exist, or [0] throws before the lesson is
        // fetched.
        Info info = remoteManager.infos.list.Where(e => e.icerik_id == icerikid).ToList()[0];
        dersid = info.ders_id;
        klasorAdi = info.klasor_adi;
        kalip = (LessonType)info.kalip;
        bolum = info.bolum;
        sirali = info.sirali;
        youtubeAdres = info.youtube_adres;
        giris_metin = (StartTextType) info.giris_metin;
        Debug.Log($"<color=yellow>Ders Id:{dersid}</color>");
        Debug.Log("<color=yellow>Klasör:" + klasorAdi +"</color>");
        Debug.Log($"<color=yellow>Kalıp:{kalip}</color>");
        Debug.Log("<color=yellow>Bölüm:" + bolum + "</color>");
        Debug.Log($"<color=yellow>Sıralı:{sirali}</color>");
        Debug.Log("<color=yellow>Youtube:" + youtubeAdres + "</color>");
        Debug.Log($"<color=yellow>Giriş Metni:{giris_metin}</color>");
        lockPanel.SetActive(false);
        // The checking message is shown only when lesson files are not bundled and may have to be
        // fetched.
        if(languageManager.isDataFoldersIncluded == false)
        {
            applicationManager.isExitApp = false;
            messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Checking_Files")));
        }
        // The handlers are attached before GetLesson, and each handler detaches both, so a lesson
        // fetch holds at most one pair.
        RemoteManager.remoteLessonDone += RemoteLessonDone;
        RemoteManager.remoteLessonBreak += RemoteLessonBreak;
        remoteManager.GetLesson();
    }
    /// <summary>
    /// Ders açamayan durumlarla ilgili ne yapmalı
    /// </summary>
    /// <param name="message"></param>
    /// <param name="showMessage"></param>
    /// <param name="showActivationPanel"></param>
    private void NoActivation(string message, bool showMessage, bool showActivationPanel)
    {
        lockPanel.SetActive(false);
        ActivationManager.activationChecked -= ActivationCheckedDone;
        ActivationManager.activationBreak -= NoActivation;
        // NoActivation is the only handler here that sets isExitApp to true. Every other message
        // path clears it first.
        applicationManager.isExitApp = true;
        if (showMessage)
        {
            messageManager.ShowMessage(message);
        }
        else
        {
            messageManager.HideMessagePanel();
        }
        // The activation panel is shown after the message, only when the caller asks for it.
        if (showActivationPanel)
        {
            Singleton<ActivationManager>.Instance.ShowActivationPanel();
        }
    }

    #region Virtual Lesson Download Managment(Using in Initialize a new resim genişleme)

    /// <summary>
    /// Kış derslerde download edilecek dosyalar oluşturur
    /// </summary>
    public void CreateVirtualMenu()
    {
        lockPanel.SetActive(true);
        allMenuList = new List<MenuClass>();
        menuList = new List<MenuClass>();
        Menues finalMenuList = new Menues();
        foreach(MenuClass n1 in remoteManager.menues1.list)
        {
            allMenuList.Add(n1);
        }
        foreach (MenuClass n2 in remoteManager.menues2.list)
        {
            allMenuList.Add(n2);
        }
        foreach (MenuClass n3 in remoteManager.menues3.list)
        {
            allMenuList.Add(n3);
        }
        // Only lesson items (icerik_id above 0) with durum 1 from all three levels are queued for
        // pre-download.
        menuList = allMenuList.Where(m => m.icerik_id > 0).Where(m => m.durum == 1).ToList();
        downloadManager.virtualDownloadList = new List<FileClass>();
        // The counter and download list are reset here, so each run starts from the first lesson.
        virtualcounter = 0;
        lockPanel.SetActive(false);
        applicationManager.isExitApp = false;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Checking_Files")));
        virtualLesson = true;
        virtualBreak = false;
        VirtualMenuClickProcess();
    }
    /// <summary>
    /// Sanal download yapan listdeki eşlenmiş referansdları bulur ve veri almasına izin verir
    /// </summary>
    public void VirtualMenuClickProcess()
    {
        // Setting virtualBreak stops the chain at the next step. A fetch already in progress still
        // completes.
        if(virtualBreak == true)
        {
            return;
        }
        // Lessons are fetched one at a time. RemoteLessonDone calls NextLesson, which comes back
        // here with the next index.
        if (virtualcounter < menuList.Count)
        {
            menuid = menuList[virtualcounter].menu_id;
            altmenuid = menuList[virtualcounter].alt_menu_id;
            enaltmenuid = menuList[virtualcounter].en_alt_menu_id;
            icerikid = menuList[virtualcounter].icerik_id;
            Info info = remoteManager.infos.list.Where(e => e.icerik_id == icerikid).ToList()[0];
            dersid = info.ders_id;
            klasorAdi = info.klasor_adi;
            kalip = (LessonType)info.kalip;
            bolum = info.bolum;
            sirali = info.sirali;
            youtubeAdres = info.youtube_adres;
            giris_metin = (StartTextType)info.giris_metin;
            Debug.Log($"<color=yellow>Ders Id:{dersid}</color>");
            Debug.Log("<color=yellow>Klasör:" + klasorAdi + "</color>");
            Debug.Log($"<color=yellow>Kalıp:{kalip}</color>");
            Debug.Log("<color=yellow>Bölüm:" + bolum + "</color>");
            Debug.Log($"<color=yellow>Sıralı:{sirali}</color>");
            Debug.Log("<color=yellow>Youtube:" + youtubeAdres + "</color>");
            Debug.Log($"<color=yellow>Giriş Metni:{giris_metin}</color>");
            RemoteManager.remoteLessonDone += RemoteLessonDone;
            RemoteManager.remoteLessonBreak += RemoteLessonBreak;
            remoteManager.GetLesson();
        }
        else
        {
            // After the last lesson's data is fetched, every collected file is downloaded in one
            // pass.
            DownloadManager.downloadDone += DownloadDone;
            DownloadManager.downloadFail += DownloadFail;
            messageManager.HideMessagePanel();
            downloadManager.DownloadVirtualFiles();
        }
    }

    public void NextLesson()
    {
        // Each finished lesson is counted before the next is fetched, so menuList is walked once
        // in order.
        virtualcounter++;
        VirtualMenuClickProcess();
    }
    #endregion

    private void RemoteLessonBreak()
    {

        // In pre-download mode, a failed fetch ends the chain, because NextLesson is reached only
        // from RemoteLessonDone.
        RemoteManager.remoteLessonDone -= RemoteLessonDone;
        RemoteManager.remoteLessonBreak -= RemoteLessonBreak;
        applicationManager.isExitApp = false;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Remote_LessonContent_Error")));
    }

    private void RemoteLessonDone()
    {
        RemoteManager.remoteLessonDone -= RemoteLessonDone;
        RemoteManager.remoteLessonBreak -= RemoteLessonBreak;
        // In pre-download mode, each lesson's files are added to the shared list instead of being
        // downloaded now.
        if (virtualLesson)
        {
            downloadManager.AddVirtualDownloadList();
            NextLesson();
        }
        else
        {
            messageManager.HideMessagePanel();
            // Bundled data folders skip downloading, and the lesson opens at once.
            if(languageManager.isDataFoldersIncluded)
            {
                lessonManager.LoadLesson();
            }
            else
            {
                // downloadContent chooses which manager fetches the files. The completion handlers
                // use the same flag to detach, so it must not change while a download runs.
                if (settingsManager.downloadContent == true)
                {
                    DownloadManager.downloadDone += DownloadDone;
                    DownloadManager.downloadFail += DownloadFail;
                    downloadManager.CreateDownloadList();
                }
                else
                {
                    Base64Manager.downloadDone += DownloadDone;
                    Base64Manager.downloadFail += DownloadFail;
                    base64Manager.CreateDownloadList();
                }

            }
                
        }
    }

    private void DownloadDone()
    {
        Debug.Log("<color=yellow>All Download Done.</color>");
        // The same rule as at subscription picks which manager's events to detach: a pre-download
        // run always listens to DownloadManager.
        if (settingsManager.downloadContent == true || virtualLesson)
        {
            DownloadManager.downloadDone -= DownloadDone;
            DownloadManager.downloadFail -= DownloadFail;
        }
        else
        {
            Base64Manager.downloadDone -= DownloadDone;
            Base64Manager.downloadFail -= DownloadFail;
        }

        if (virtualLesson)
        {
            applicationManager.isExitApp = false;
            messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Download_Done")));
        }
        else
        {
            lessonManager.LoadLesson();
        }
    }

    private void DownloadFail()
    {
        Debug.Log("<color=red>Download Failed.</color>");
        if (settingsManager.downloadContent == true || virtualLesson)
        {
            DownloadManager.downloadDone -= DownloadDone;
            DownloadManager.downloadFail -= DownloadFail;
        }
        else
        {
            Base64Manager.downloadDone -= DownloadDone;
            Base64Manager.downloadFail -= DownloadFail;
        }
        // A failed pre-download starts again from the first lesson next time.
        if (virtualLesson)
        {
            virtualcounter = 0;
        }
        applicationManager.isExitApp = false;
        messageManager.ShowMessage(languageManager.CheckRTL(configRemote.GetLocalizationText("Message_Download_Error")));
    }
    #endregion
    /// <summary>
    /// Animasyon eniş kalkışlarla ilgili düğmelerlerin olduğu liste
    /// </summary>

    public List<List<MenuButton>> buttonsList = new List<List<MenuButton>>();
    /// <summary>
    /// -1 means no sub-menu level is open. CreateSubMenues raises it and BackMenu lowers it.
    /// </summary>
    private int order = -1;
}
