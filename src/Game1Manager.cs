/*
 * Runs a drag-and-drop matching lesson in rounds of three. Each round fills three question slots
 * with an image or text, and three draggable answers with the matching text and audio. Setup picks
 * which content indices are played. CreateObjectList then loads each item's sprite and clip one by
 * one before the first round is built. Slote.droppedEvent delivers drops to CheckGameEnd, which
 * scores, speaks the answer, and after every third correct drop starts the next round or the end
 * screen. Update shows a hand hint after idle time until a help flag is stored. OyunBitti turns
 * the score into coins and saves the lesson time.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine;
using DG.Tweening;

public class Game1Manager : BaseLesson
{
    [Serializable]
    private class ObjectClass
    {
        public Sprite resim;
        public string resimyazi;
        public string metin;
        public AudioClip TextSound;

    }

    [Header("GAME VARIABLES")]
    public GameObject smile;
    public GameObject sad;
    public GameObject bar;
    public Image barFill;
    public Color dragColor;

    [Header("Buttons")]
    public GameObject replayButton;
    public GameObject continButton;

    [Header("Prefabs")]
    public GameObject[] questions;
    public GameObject[] answers;
    public GameObject[] answersDrag;
    public List<GameObject> planes;

    [Header("Sounds")]
    public AudioClip[] trueSounds;
    public AudioClip[] falseSounds;
    public AudioClip lastFalseSound;
    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;
    public AudioClip questionSound;
    public AudioClip answerSound;
    public AudioClip planeSound;

    List<int> randomQuestionsList = new List<int>();
    List<int> randomAnswersList;
    List<ObjectClass> objects = new List<ObjectClass>();

    [Header("Effects")]
    public GameObject ps;

    /// <summary>
    /// Time of the last release or answer reveal. A value of 0 means the hint timer is stopped.
    /// </summary>
    float handTime;
    /// <summary>
    /// counter counts correct drops over the whole play and is also the start index of the current
    /// round in randomQuestionsList. count is the number of rounds left, and correct and total feed
    /// the final score.
    /// </summary>
    int counter, count, correct, total;
    GameObject plane;
    int testcounter;
    /// <summary>
    /// PlayerPrefs key built from the LicenceKeyPrefs constant and a fixed suffix. Once it is set
    /// to 1, Update no longer shows the hint hand.
    /// </summary>
    string prefs;
    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled lesson receives no drops.
        Slote.droppedEvent += CheckGameEnd;



    }
    private void OnDisable()
    {
        Slote.droppedEvent -= CheckGameEnd;

    }


    void Start()
    {


        prefs = CaltarelConstants.LicenceKeyPrefs + "elyardim_oyun1";
        replayButton.GetComponent<Button>().onClick.AddListener(() => OyunuYenidenOyna());
        continButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;
        // Setup must run first because the round built at the end of CreateObjectList reads
        // randomQuestionsList.
        Setup();

        StartCoroutine(CreateObjectList());

    }



    private void Setup()
    {
        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(bar, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        barFill.fillAmount = 0;
        correct = 0;
        total = 0;
        counter = 0;

        plane = planes[UnityEngine.Random.Range(0, planes.Count)];
        // Only whole rounds are played. With 10 items, count = (10 - 1) / 3 = 3 rounds and 9
        // questions, so one item is loaded but never asked.
        count = (ContentList.Count - (ContentList.Count % 3)) / 3;
        // In ordered mode the first count*3 indices are used in sequence.
        if (sirali == 1)
        {
            for (int a = 0; a < count * 3; a++)
            {
                randomQuestionsList.Add(a);
            }
        }
        else
            randomQuestionsList = Helpers.RastgeleBenzersizSayilar(ContentList.Count, count * 3);
    }


    IEnumerator CreateObjectList()
    {

        // objects is filled in rastgeleListe order, so randomQuestionsList values index into that
        // order, not into ContentList directly.
        for (int i = 0; i < ContentList.Count; i++)
        {
            if (ContentList[rastgeleListe[i]].resim_metindir == 0)
            {
                // Image is cleared first so that the WaitWhile below holds until the load callback
                // stores a non-null sprite.
                Image = null;
                Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[i]].resim, this, (Sprite Image) =>
                {

                    this.Image = Image;

                });
                yield return new WaitWhile(() => Image == null);
                ImageText = string.Empty;
            }
            else
            {
                Image = null;
                // For a text-only item, resim holds the text shown in place of a picture.
                ImageText = ContentList[rastgeleListe[i]].resim;
            }

            // Recorded audio is used only when AI speech is off; an item without it keeps no clip
            // from the item before.
            TextSound = null;
            // TextSound is reset above, so an item with no clip, or any item while AI speech is
            // on, keeps a null clip.
            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[i]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[i]].ses, this, (AudioClip TextSound) =>
                {
                    this.TextSound = TextSound;

                });
                yield return new WaitWhile(() => TextSound == null);
            }
            Text = ContentList[rastgeleListe[i]].metin.Trim();
            objects.Add(new ObjectClass { resim = Image, resimyazi = ImageText, metin = Text, TextSound = TextSound });
        }
        CreateQuestionsAndAnswers();
    }

    private void CreateQuestionsAndAnswers()
    {


        // Position 0 to 2 among the three slots of this round.
        int counter1 = 0;
        ////let's generate random answer list
        randomAnswersList = Helpers.RastgeleBenzersizSayilar(3, 3);

        // With counter at 3, this round uses randomQuestionsList[3] to [5].
        for (int i = counter; i < counter + 3; i++)
        {
            // An image question still receives the answer text, hidden, so Slote's text comparison
            // can match it.
            if (objects[randomQuestionsList[i]].resim != null)
            {
                questions[counter1].GetComponent<SoruPrefab>().resim.GetComponent<Image>().sprite = objects[randomQuestionsList[i]].resim;
                questions[counter1].GetComponent<SoruPrefab>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[i]].metin);
                questions[counter1].GetComponent<SoruPrefab>().yazi.SetActive(false);
            }
            else
            {
                questions[counter1].GetComponent<SoruPrefab>().resim.GetComponent<Image>().sprite = null;
                questions[counter1].GetComponent<SoruPrefab>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[i]].resimyazi);
                questions[counter1].GetComponent<SoruPrefab>().yazi.SetActive(true);
            }

            // Clears the slot's previous result so that it accepts a drop again.
            questions[counter1].GetComponent<Slote>().isTrueSlot = false;
            questions[counter1].GetComponent<Slote>().dropped = null;
            // The slot, the question and the answer all get the same content index. This is the id
            // that Slote and YardimEt compare.
            questions[counter1].GetComponent<Slote>().id = randomQuestionsList[i];
            questions[counter1].GetComponent<SoruPrefab>().id = randomQuestionsList[i];

            // The answer is placed in the drag slot named by randomAnswersList, so its position
            // need not match its question's.
            answersDrag[randomAnswersList[counter1]].GetComponent<CevapPrefab>().id = randomQuestionsList[i];
            answersDrag[randomAnswersList[counter1]].GetComponent<CevapPrefab>().saltText = objects[randomQuestionsList[i]].metin;
            answersDrag[randomAnswersList[counter1]].GetComponent<CevapPrefab>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[i]].metin);
            answersDrag[randomAnswersList[counter1]].GetComponent<CevapPrefab>().ses = objects[randomQuestionsList[i]].TextSound;
            counter1++;
        }
        // total grows by 3 each round: three rounds give 9.
        total += 3;
        PlayGameSound(planeSound);
        plane.GetComponent<Animator>().SetBool("uc", true);
        // Progress counts one per round of three, so a full play reaches 1.
        CalculatePercentage(objects.Count / 3);
    }

    private void CheckGameEnd(bool isTrueSlot, GameObject sorunesne, GameObject cevapyazi)
    {

        // A correct drop plays the recorded clip when AI speech is off, and otherwise speaks
        // saltText through SPK.
        if (isTrueSlot == true)
        {
            PlayGameSound(trueSound);
            if (!settingsManager.aISounds)
            {
                ActiveSound = cevapyazi.GetComponent<CevapPrefab>().ses;
                soundManager.speakSoundSource.PlayOneShot(cevapyazi.GetComponent<CevapPrefab>().ses);
            }
            else
            {
                SPK(cevapyazi.GetComponent<CevapPrefab>().saltText, soundManager.speakSoundSource, true);
            }

            // Clearing the answer text and hiding both the question and the answer's parent
            // removes the matched pair from view.
            cevapyazi.GetComponent<CevapPrefab>().yazi.GetComponent<Text>().text = "";
            GameObject a = Instantiate(ps);
            a.transform.SetParent(sorunesne.transform);
            a.transform.position = new Vector3(sorunesne.transform.position.x, sorunesne.transform.position.y, 5);
            sorunesne.GetComponent<Animator>().SetBool("gorun", false);
            Destroy(a, 3);
            cevapyazi.GetComponent<SurukleBirak>().afterDragParent.GetComponent<Animator>().SetBool("gorun", false);
            correct++;
            counter++;
            // Every third correct drop ends a round. When count reaches 0, the end screen runs
            // instead of a new round.
            if (counter % 3 == 0)
            {
                // The help flag is written once, after the first finished round.
                if (!PlayerPrefs.HasKey(prefs))
                    PlayerPrefs.SetInt(prefs, 1);
                count--;
                if (count == 0)
                {
                    StartCoroutine(OyunBitti());
                }
                else
                {
                    StartCoroutine(Yeniden());
                }
            }
        }
        else
        {
            // A wrong drop lowers correct but never below zero. A wrong drop made while correct is
            // 0 costs nothing, so the score can still reach 1.
            PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);
            if (correct != 0)
                correct--;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            CheckGameEnd(true, questions[testcounter], answersDrag[testcounter]);
            testcounter++;
            CheckGameEnd(true, questions[testcounter], answersDrag[testcounter]);
            testcounter++;
            CheckGameEnd(true, questions[testcounter], answersDrag[testcounter]);
            testcounter = 0;
        }

        // GetInt returns 0 for a missing key, so the hint stays active until the flag is stored.
        if (PlayerPrefs.GetInt(prefs) == 1)
            return;

        // Pressing hides the hand and stops the timer, and releasing restarts the timer. The hint
        // fires only after more than one second of no input.
        if (Input.GetMouseButtonDown(0))
        {
            hand.GetComponent<El>().Kaybol();
            handTime = 0;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            handTime = Time.time;
        }
        if (handTime == 0)
            return;

        if (Time.time - handTime > 1)
        {
            handTime = 0;
            YardimEt();
        }
    }

    /// <summary>
    /// Finds the first answer not yet placed in a slot. It puts the hand there, records that spot
    /// as baslangicpoz so El restarts each pass from it, and slides the hand to the question with
    /// the same id. It stops after the first unplaced answer, even when no id matches.
    /// </summary>
    void YardimEt()
    {
        for (int i = 0; i < questions.Length; i++)
        {

            if (answersDrag[i].GetComponent<SurukleBirak>().slote == null)
            {
                hand.transform.position = answersDrag[i].transform.position;
                hand.GetComponent<El>().baslangicpoz = hand.transform.position;
                for (int j = 0; j < questions.Length; j++)
                {
                    if (answersDrag[i].GetComponent<CevapPrefab>().id == questions[j].GetComponent<SoruPrefab>().id)
                    {

                        hand.GetComponent<El>().HedefeKaydir(questions[j].transform.position);

                        return;
                    }
                }
                return;

            }
        }
    }

    /// <summary>
    /// id is an index into questions, not a content id. The effect is parented to that question and
    /// removed after three seconds.
    /// </summary>
    public void Goster(int id)
    {
        GameObject a = Instantiate(ps);
        a.transform.SetParent(questions[id].transform);
        a.transform.position = new Vector3(questions[id].transform.position.x, questions[id].transform.position.y, 5);
        Destroy(a, 3);
        questions[id].GetComponent<Animator>().SetBool("gorun", true);
        PlayGameSound(questionSound);
    }

    public void Cevaplar()
    {
        StartCoroutine(CevaplarGorunsun());

    }

    /// <summary>
    /// Answers are revealed 0.2 seconds apart. The hint timer then starts from the last reveal.
    /// </summary>
    IEnumerator CevaplarGorunsun()
    {
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].GetComponent<Animator>().SetBool("gorun", true);
            PlayGameSound(answerSound);
            yield return new WaitForSeconds(.2f);
        }
        handTime = Time.time;
    }

    /// <summary>
    /// Waits half a second and for speech to finish, so the spoken answer is not cut off by the
    /// next round.
    /// </summary>
    IEnumerator Yeniden()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying == true);
        plane = planes[UnityEngine.Random.Range(0, planes.Count)];
        for (int i = 0; i < answersDrag.Length; i++)
        {
            answersDrag[i].GetComponent<SurukleBirak>().Sifirla();
        }
        CreateQuestionsAndAnswers();

    }

    /// <summary>
    /// Setup resets the scores and counters, and the first round is built from the already loaded
    /// objects without reloading files.
    /// </summary>
    public void OyunuYenidenOyna()
    {
        for (int i = 0; i < answersDrag.Length; i++)
        {
            answersDrag[i].GetComponent<SurukleBirak>().Sifirla();
        }
        Setup();
        CreateQuestionsAndAnswers();
    }

    IEnumerator OyunBitti()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying == true);
        ChangeMenuVisibility(bar, true);
        // For example, 9 correct drops with one wrong drop after the first gives 8 / 9, about
        // 0.889.
        float yuzde = (float)correct / (float)total;

        // The smile or sad face and the buttons appear only when the fill tween completes.
        barFill.DOFillAmount(yuzde, 1.5f).OnComplete(() =>
        {
            if (yuzde == 1.0f)
            {
                PlayGameSound(effectSound);
                ChangeMenuVisibility(smile, true);
                GameObject effect2;
                effect2 = Instantiate(soundManager.effect2);
                effect2.transform.SetParent(transform);
                effect2.transform.position = new Vector3(0, 0, 5);
                PlaySound(trueSounds[UnityEngine.Random.Range(0, trueSounds.Length)]);
                // The 50 bonus coins are given only for a perfect score.
                Singleton<CoinManager>.Instance.SaveBonusCoin(50);

               
            }
            else
            {
                PlaySound(lastFalseSound);
                ChangeMenuVisibility(sad, true);
            }





            ChangeMenuVisibility(replayButton, true);
            ChangeMenuVisibility(continButton, true);

        });
        // Coins are computed right away, without waiting for the tween: 0.889 gives 80, 0.6 gives
        // 50, and below 0.5 gives none.
        int coin = 0;
        if (yuzde >= 0.9f)
        {
            coin = 100;
        }
        else if (yuzde >= 0.8f)
        {
            coin = 80;
        }
        else if (yuzde >= 0.5f)
        {
            coin = 50;
        }
        else
        {
            coin = 0;
        }
        Singleton<CoinManager>.Instance.SaveCoin(coin);
        // The saved duration is the whole seconds from startTime to the end of the lesson.
        endTime = DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        Singleton<DataManager>.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }
}
