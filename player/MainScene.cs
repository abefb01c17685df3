using System.Collections.Generic;
using LeastSquares.Overtone;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The main scene as the Unity scene held it: the managers, the canvas with the menus and the
    /// top-bar buttons, and the prefabs under a root that stays inactive. Built inactive, then
    /// activated at once, as a scene load does.
    /// </summary>
    public partial class Scene
    {
        public GameObject Root, Prefabs;
        public Transform Canvas, Popups, Lessons;
        public MenuManager Menu;

        public static Scene Load()
        {
            var s = new Scene();
            s.Root = new GameObject("Scene");
            s.Root.SetActive(false);
            s.Prefabs = new GameObject("Prefabs");
            s.Prefabs.SetActive(false);
            s.BuildMain();
            UnityEngine.Player.Deserialize(s.Root);
            UnityEngine.Player.Deserialize(s.Prefabs);
            s.Root.SetActive(true);
            return s;
        }

        private GameObject Manager<T>(out T component) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(Root.transform, false);
            component = Add<T>(go);
            return go;
        }

        private void BuildMain()
        {
            Manager(out Camera camera);
            camera.name = "Main Camera";
            camera.tag = "MainCamera";
            Manager(out EventSystem _);

            Canvas = Go("Canvas", Root.transform).transform;
            Add<Canvas>(Canvas.gameObject);
            var holder = Go("Holder", Canvas);
            Add<MoveSmooth>(holder);
            Lessons = Go("Lessons", Canvas).transform;
            var topBar = Go("TopBar", Canvas, 0, 500).transform;
            var lockPanel = Image("LockPanel", Canvas).gameObject;
            Popups = Go("Popups", Canvas).transform;

            Manager(out LanguageManager language);
            Set(language, "caltarelLanguage", CaltarelConstants.CaltarelLanguage.English);
            language.languages = new[] { new LanguageManager.LanguageClass
            {
                language = CaltarelConstants.CaltarelLanguage.English,
                startSprite = Sprite("english_start"),
                menuVoicer = Voice("en_menu"),
                availableVoices = new[] { Voice("en_amy"), Voice("en_joe") },
            } };

            var lessonGo = Manager(out LessonManager lessons);
            lessons.Engine = Add<TTSEngine>(lessonGo);
            lessons.Voice = Add<TTSVoice>(lessonGo);
            Set(lessons, "spawnHolder", Lessons);

            Manager(out ConfigRemoteManager config);
            Set(config, "spawnHolder", Popups);
            Set(config, "updatePanelPrefab", UpdatePanel());

            Manager(out RemoteManager _);
            Manager(out DataManager _);
            Manager(out CacheManager _);
            Manager(out PermissionManager permission);
            Set(permission, "spawnHolder", Popups);

            var soundGo = Manager(out SoundManager sound);
            sound.speakSoundSource = Audio("Speak", soundGo.transform);
            sound.buttonSoundSource = Audio("ButtonSound", soundGo.transform);
            sound.musicSoundSource = Audio("Music", soundGo.transform);
            sound.gameSoundSource = Audio("GameSound", soundGo.transform);
            sound.buttonClick = Clip("click", 0.1f);
            sound.buttonOver = Clip("over", 0.1f);
            sound.effect1 = Effect("Effect1");
            sound.effect2 = Effect("Effect2");

            Manager(out MessageManager messages);
            Set(messages, "spawnHolder", Popups);
            Set(messages, "messagePanelPrefab", MessagePanel());

            Manager(out ActivationManager activation);
            Set(activation, "spawnHolder", Popups);
            Set(activation, "activationPanelPrefab", ActivationPanel());

            var loading = LoadingPanel();
            Manager(out DownloadManager download);
            Set(download, "spawnHolder", Popups);
            Set(download, "loadingPanelPrefab", loading);
            Manager(out Base64Manager base64);
            Set(base64, "spawnHolder", Popups);
            Set(base64, "loadingPanelPrefab", loading);

            Manager(out IapManager iap);
            Set(iap, "spawnHolder", Popups);
            Set(iap, "iapInfoPanelPrefab", IapInfoPanel());

            Manager(out SettingsManager settings).transform.SetAsFirstSibling(); // wakes (loads the saved settings) before the menu buttons read them
            Set(settings, "spawnHolder", Popups);
            Set(settings, "settingsButton", Button("SettingsButton", topBar, null, 600));
            Set(settings, "settingsPanelPrefab", SettingsPanel());
            settings.musicVolume = settings.speakVolume = settings.buttonVolume = settings.gameVolume = 1f;
            settings.subTitle = true;
            settings.showPercentage = true;

            Manager(out CallManager call);
            Set(call, "spawnHolder", Popups);
            Set(call, "callButton", Button("CallButton", topBar, null, 700));
            Set(call, "callPanelPrefab", CallPanel());

            Manager(out CoinManager coins);
            var coinDisplay = Image("CoinDisplay", topBar, "coin", 400);
            Set(coins, "coinDisplay", coinDisplay.gameObject);
            Set(coins, "coinText", Text("CoinText", coinDisplay.transform, "0"));

            var appGo = Manager(out ApplicationManager app);
            Set(app, "exitButton", Button("ExitButton", topBar, null, -900));
            Set(app, "activateButton", Button("ActivateButton", topBar, "Activate", -600).gameObject);
            var hidden = Button("HiddenActivationButton", topBar, null, -800).gameObject;
            var hiddenActivation = Add<HiddenActivation>(hidden);
            Trigger(hidden, EventTriggerType.PointerDown, hiddenActivation, "ButtonPress");
            Trigger(hidden, EventTriggerType.PointerUp, hiddenActivation, "PressEnd");
            Set(app, "hiddenActivationButton", hidden);
            Set(app, "buyButton", OnClick(Button("BuyButton", topBar, "Buy", -500), iap, "IapInfo").gameObject);
            Set(app, "restoreButton", OnClick(Button("RestoreButton", topBar, "Restore", -400), iap, "RestorePurchases").gameObject);

            Manager(out Menu);
            BuildMenus(holder, lockPanel);
            BuildLessonScreens(lessons);
        }

        private static CaltarelConstants.VoicesClass Voice(string name)
        {
            return new CaltarelConstants.VoicesClass { voiceName = name, voiceAsset = new TextAsset("") { name = name } };
        }

        /// <summary>A particle effect that removes itself when it has played.</summary>
        private GameObject Effect(string name)
        {
            var go = Go(name, Prefabs.transform);
            Add<ParticleSystem>(go);
            Add<CFX_AutoDestructShuriken>(go);
            return go;
        }

        private GameObject Panel(string name)
        {
            return Image(name, Prefabs.transform, "panel").gameObject;
        }

        private GameObject MessagePanel()
        {
            var p = Panel("MessagePanel");
            var panel = Add<MessagePanel>(p);
            Set(panel, "closeButton", Button("CloseButton", p.transform, "OK"));
            Set(panel, "mesajYazi", Text("MessageText", p.transform));
            return p;
        }

        private GameObject ActivationPanel()
        {
            var p = Panel("ActivationPanel");
            var panel = Add<ActivationPanel>(p);
            Set(panel, "closeButton", Button("CloseButton", p.transform, "X"));
            Set(panel, "activateButton", Button("ActivateKeyButton", p.transform, "Activate"));
            Set(panel, "pasteButton", Button("PasteButton", p.transform, "Paste"));
            Set(panel, "keyInputField", Add<InputField>(Go("KeyInput", p.transform)));
            Set(panel, "text", Text("ActivationText", p.transform));
            return p;
        }

        private GameObject LoadingPanel()
        {
            var p = Panel("LoadingPanel");
            var spinner = Add<Spinner>(p);
            spinner.Progress = Image("Progress", p.transform, "spinner").GetComponent<RectTransform>();
            return p;
        }

        private GameObject IapInfoPanel()
        {
            var p = Panel("IapInfoPanel");
            var info = Add<IapInformationManager>(p);
            info.price = Text("Price", p.transform);
            info.gooleInfo = Text("GoogleInfo", p.transform, "The subscription renews every year through Google Play until you cancel it.").gameObject;
            info.appleInfo = Text("AppleInfo", p.transform, "The subscription renews every year through the App Store until you cancel it.").gameObject;
            OnClick(Button("AgreeButton", p.transform, "Agree"), info, "AgreeButtonClick");
            OnClick(Button("DontAgreeButton", p.transform, "Don't agree"), info, "DontAgreeButtonClick");
            OnClick(Button("PrivacyButton", p.transform, "Privacy policy"), info, "PrivacyPolicy");
            OnClick(Button("SubscriptionsButton", p.transform, "Subscriptions"), info, "SubsCancelButtonClick");
            return p;
        }

        private GameObject UpdatePanel()
        {
            var p = Panel("UpdatePanel");
            var panel = Add<UpdatePanel>(p);
            Text("UpdateText", p.transform, "A new version is available.");
            Set(panel, "closeButton", Button("CloseButton", p.transform, "X"));
            Set(panel, "downloadButton", Button("DownloadButton", p.transform, "Download"));
            Set(panel, "noDownloadButton", Button("NoDownloadButton", p.transform, "Later"));
            return p;
        }
    }
}
