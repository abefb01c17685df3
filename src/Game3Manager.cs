/*
 * Runs a three-choice quiz lesson. Start prepares the sprites and a teacher, Setup resets the
 * scores and fixes the question order, and CreateObjectList loads each ContentList item's image or
 * caption and its sounds into objectList before the first question appears. CreateQuestions then
 * shows one question with the right answer and two other, distinct answers in shuffled slots, and
 * clicks go through KelimeTiklandi to Dogru or Yanlis. Dogru advances counter and loops back
 * through Yeniden, or calls OyunBitti after the last question, which shows the score bar and saves
 * coins and lesson time. The teacher slides 200 units right for each question and back before the
 * next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Game3Manager : BaseLesson
{
    /// <summary>
    /// One loaded question holds the trimmed question and answer text and either a sprite or, when
    /// the sprite is null, a caption. It also holds the two clips, which stay null when AI sounds
    /// are on or no file is named.
    /// </summary>
    [System.Serializable]
    public class ObjectClass
    {
        public string soru;
        public string cevap;
        public Sprite resim;
        public string resimyazi;
        public AudioClip soruses;
        public AudioClip cevapses;
    }

    [Header("GAME VARIABLES")]
    public List<ObjectClass> objectList;
    public GameObject smile;
    public GameObject sad;
    public GameObject bar;
    public Image barFill;
    public Image boardImage;
    public Text imageText;
    public Text questionText;
    public GameObject answerBar1, answerBar2, answerBar3;
    /// <summary>
    /// Maps each play position (counter) to an index in objectList. Setup fills it either in order
    /// or from the helper.
    /// </summary>
    public List<int> randomQuestionsList = new List<int>();
    /// <summary>
    /// Holds the slot order for the three answer buttons. Element 0 is the slot that gets the right
    /// answer, and elements 1 and 2 get the other answers.
    /// </summary>
    public List<int> randomAnswersList;
    /// <summary>
    /// Holds the answer texts already placed for the current question, so the three options stay
    /// distinct.
    /// </summary>
    public List<string> ans;
    /// <summary>
    /// Position in randomQuestionsList of the question on screen; when it reaches objectList.Count
    /// the game ends.
    /// </summary>
    private int counter;

    /// <summary>
    /// correct goes up on each right click and down on each wrong click, but not below zero;
    /// OyunBitti divides it by total.
    /// </summary>
    private int correct;
    private int total;
    /// <summary>
    /// Set only after all three buttons are visible and cleared at the start of Dogru, so clicks
    /// and the N key are ignored during transitions.
    /// </summary>
    private bool isClickable;

    [Header("Buttons")]
    public GameObject replayButton;
    public GameObject continButton;

    [Header("Sounds")]
    public AudioClip[] trueSounds;
    public AudioClip[] falseSounds;
    public AudioClip lastFalseSound;
    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;

    [Header("Prefabs")]
    public List<GameObject> teachers;
    GameObject teacher;
    /// <summary>
    /// answers and answersTexts are matched by index and slots 0 to 2 are used, so each needs at
    /// least three entries.
    /// </summary>
    public GameObject[] answers;
    public Text[] answersTexts;

    void Start()
    {
        continButton.GetComponent<Button>().onClick.AddListener(() => { HomeButtonClick(); });
        replayButton.GetComponent<Button>().onClick.AddListener(() => { OyunuYenidenOyna(); });

        answerBar1.GetComponent<Image>().sprite = Ui.altYaziSprite;
        answerBar2.GetComponent<Image>().sprite = Ui.altYaziSprite;
        answerBar3.GetComponent<Image>().sprite = Ui.altYaziSprite;
        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;

        // Removes the entry at index 1 and then the one that moved into index 1, so the second and
        // third teachers are dropped before Setup picks one.
        if (languageManager.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Turkish)
        {
            teachers.RemoveAt(1);
            teachers.RemoveAt(1);
        }

        Setup();
        StartCoroutine(CreateObjectList());
    }

    void Setup()
    {
        correct = 0;
        total = 0;
        counter = 0;

        //Ekran Yönetimi-------------------------
        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        ChangeMenuVisibility(bar, false);
        //----------------------------

        barFill.fillAmount = 0;

        //Düğmes
        for (int i = 0; i < answers.Length; i++)
            ChangeMenuVisibility(answers[i], false);

        //Öğretmen
        for (int i = 0; i < teachers.Count; i++)
            ChangeMenuVisibility(teachers[i], false);

        // Random.Range with int bounds excludes the upper bound, so any remaining teacher can be
        // picked; the others stay hidden.
        teacher = teachers[UnityEngine.Random.Range(0, teachers.Count)];
        ChangeMenuVisibility(teacher, true);
        teacher.GetComponent<Ogretmen>().isaretKol.SetBool("dur", false);

        // When sirali is 1, questions go in ContentList order, for example 0,1,2 for three items;
        // otherwise the order is the list the helper returns.
        if(sirali == 1)
        {
            for (int k = 0; k < ContentList.Count; k++)
            {
                randomQuestionsList.Add(k);
            }
        }
        else
        {
            // Soru sırasını karıştır
            randomQuestionsList = Helpers.RastgeleBenzersizSayilar(ContentList.Count, ContentList.Count);
        }
    }

    IEnumerator CreateObjectList()
    {
        objectList = new List<ObjectClass>();

        for (int j = 0; j < ContentList.Count; j++)
        {
            //Resim Yükleme
            if (ContentList[j].resim_metindir == 0)
            {
                // With resim_metindir at 0, the resim field names a sprite file. The loop waits
                // until the load callback fills Image, then clears the caption so the board shows
                // the picture.
                Image = null;
                Helpers.LoadFile<Sprite>(folderName, ContentList[j].resim, this, (v) => Image = v);
                yield return new WaitWhile(() => Image == null);
                ImageText = string.Empty;
            }
            else
            {
                // Otherwise resim is shown as text and the sprite stays null, which
                // CreateQuestions uses to show the caption instead of the board image.
                Image = null;
                ImageText = ContentList[j].resim;
            }

            //Soru Ses Yükleme
            // The clip is cleared first, so an item without a sound keeps none of the item
            // before, and the wait ends only when this question's sound has loaded.
            QuestionSound = null;
            // With AI sounds on, no clip is loaded, and SPK speaks the text later.
            if (!string.IsNullOrEmpty(ContentList[j].soruses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[j].soruses, this, (v) => QuestionSound = v);
                yield return new WaitWhile(() => QuestionSound == null);
            }

            //Cevap Ses Yükleme
            AnswerSound = null;
            if (!string.IsNullOrEmpty(ContentList[j].cevapses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[j].cevapses, this, (v) => AnswerSound = v);
                yield return new WaitWhile(() => AnswerSound == null);
            }

            // Because the text is trimmed here, the distinct-answer check in CreateQuestions
            // compares trimmed strings.
            string question = ContentList[j].soru.Trim();
            string answer = ContentList[j].cevap.Trim();
            objectList.Add(new ObjectClass { resim = Image, resimyazi = ImageText, soru = question, cevap = answer, soruses = QuestionSound, cevapses = AnswerSound });
        }

        // Questions start only after every item has been loaded.
        StartCoroutine(CreateQuestions());
    }

    IEnumerator CreateQuestions()
    {
        //Soru
        questionText.text = languageManager.CheckRTL(objectList[randomQuestionsList[counter]].soru);
        
        //Cevaplar ve cevap sıraları
        randomAnswersList = Helpers.RastgeleBenzersizSayilar(3, 3);

        // Only the slot at randomAnswersList[0] is flagged as right, and KelimeTiklandi reads this
        // flag.
        answers[randomAnswersList[0]].GetComponent<CevapDugme>().dogrucevap = true;
        answers[randomAnswersList[1]].GetComponent<CevapDugme>().dogrucevap = false;
        answers[randomAnswersList[2]].GetComponent<CevapDugme>().dogrucevap = false;

        ans = new List<string>();

        answersTexts[randomAnswersList[0]].text = languageManager.CheckRTL(objectList[randomQuestionsList[counter]].cevap);
        ans.Add(objectList[randomQuestionsList[counter]].cevap);

        // Draws random items until two more answers differ from every text already in ans,
        // skipping duplicates. The question's own item can be drawn and is rejected by the same
        // check, so objectList needs at least three distinct answers or the loop does not end.
        int i = 1;

        do
        {
            int rand = Random.Range(0, objectList.Count);

            //Cevap Kontrol
            bool cevapBuMu = true;

            foreach (string answer in ans)
            {
                if (answer == objectList[rand].cevap)
                {
                    cevapBuMu = false;
                    break;
                }
            }

            //Cevap Yaz
            if (cevapBuMu)
            {
                answersTexts[randomAnswersList[i]].text = languageManager.CheckRTL(objectList[rand].cevap);
                ans.Add(objectList[rand].cevap);
                i++;
            }

        } while (i < 3);

        //Resim - Altyazı
        if (objectList[randomQuestionsList[counter]].resim != null)
        {
            // A null sprite marks a text item, so the else branch shows the caption and hides the
            // board.
            boardImage.GetComponent<Image>().sprite = objectList[randomQuestionsList[counter]].resim;
            ChangeMenuVisibility(boardImage.gameObject, true);
            ChangeMenuVisibility(imageText.gameObject, false);
        }
        else
        {
            imageText.text = objectList[randomQuestionsList[counter]].resimyazi;
            ChangeMenuVisibility(imageText.gameObject, true);
            ChangeMenuVisibility(boardImage.gameObject, false);
        }

        teacher.GetComponent<Ogretmen>().isaretKol.SetBool("dur", true);
        questionText.gameObject.SetActive(true);

        //Soru sesi bırak
        if (!settingsManager.aISounds)
        {
            // With recorded sounds the question clip plays; with AI sounds SPK speaks the question
            // text.
            ActiveSound = objectList[randomQuestionsList[counter]].soruses;
            soundManager.speakSoundSource.PlayOneShot(objectList[randomQuestionsList[counter]].soruses);
        }
        else
        {
            SPK(objectList[randomQuestionsList[counter]].soru, soundManager.speakSoundSource, true);
        }

        // This slides the teacher 200 units right. Yeniden, or OyunBitti after the last question,
        // slides it 200 back, so the moves must stay paired.
        teacher.GetComponent<Ogretmen>().HedefeKaydir(new Vector3(teacher.transform.localPosition.x + 200, teacher.transform.localPosition.y, teacher.transform.localPosition.z));
        // The head is set to scale 1 after the slide starts; Yeniden flips it to -1 between
        // questions.
        yield return new WaitForSeconds(0.2f);
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(0.2f);
        teacher.GetComponent<Ogretmen>().sagKol.SetBool("goster", true);

        // The buttons appear 0.2 s apart, and clicks are accepted only after the third one is
        // shown.
        answers[0].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        answers[1].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        answers[2].SetActive(true);

        isClickable = true;

        //Yüzde Hesapla
        total++;
        // total counts each question shown. A question ends only on a right answer, so total
        // reaches objectList.Count by the end.
        CalculatePercentage(objectList.Count);
    }

    public void KelimeTiklandi(GameObject tiklanan)
    {
        if (!isClickable) return;

        // A wrong click leaves isClickable on, so the player can keep trying the same question.
        if (tiklanan.GetComponent<CevapDugme>().dogrucevap)
        {
            StartCoroutine(Dogru());
        }
        else
        {
            Yanlis();
        }
    }

    IEnumerator Dogru()
    {
        // Cleared first so that a second click or N press cannot start Dogru again for the same
        // question.
        isClickable = false;

        PlayGameSound(trueSound);

        //Cevap sesi bırak
        if (!settingsManager.aISounds)
        {
            ActiveSound = objectList[randomQuestionsList[counter]].cevapses;
            soundManager.speakSoundSource.PlayOneShot(objectList[randomQuestionsList[counter]].cevapses);
        }
        else
        {
            SPK(objectList[randomQuestionsList[counter]].cevap, soundManager.speakSoundSource, true);
        }

        correct++;
        // counter moves before the check, so after the last of, say, 5 questions it equals 5 and
        // the game ends.
        counter++;
        yield return new WaitForSeconds(0.5f);
        // Waits at least 0.5 s, then until the answer sound has finished.
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        if (counter == objectList.Count)
        {
            StartCoroutine(OyunBitti());
        }
        else
        {
            StartCoroutine(Yeniden());
        }
    }

    void Yanlis()
    {
        PlayGameSound(falseSounds[Random.Range(0, falseSounds.Length)]);

        // Example: with correct at 0 a wrong click changes nothing, and with correct at 3 it
        // becomes 2.
        if (correct != 0)
            correct--;

        StartCoroutine(KafaSalla());
    }

    /// <summary>
    /// Flips the head scale between 1 and -1, 0.1 s apart, and ends at 1.
    /// </summary>
    IEnumerator KafaSalla()
    {
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.1f);
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(-1, 1, 1);
        yield return new WaitForSeconds(0.1f);
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.1f);
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(-1, 1, 1);
        yield return new WaitForSeconds(0.1f);
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Hides the buttons, lowers the arms and slides the teacher back 200 units to pair with
    /// CreateQuestions. It then turns the head to -1 before the next question.
    /// </summary>
    IEnumerator Yeniden()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);
        teacher.GetComponent<Ogretmen>().sagKol.SetBool("goster", false);
        teacher.GetComponent<Ogretmen>().isaretKol.SetBool("dur", false);
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].SetActive(false);
        }

        teacher.GetComponent<Ogretmen>().HedefeKaydir(new Vector3(teacher.transform.localPosition.x - 200, teacher.transform.localPosition.y, teacher.transform.localPosition.z));
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(-1, 1, 1);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(CreateQuestions());
    }

    /// <summary>
    /// Resets the scores and order through Setup and starts again from the objectList already
    /// loaded, without loading the files again.
    /// </summary>
    public void OyunuYenidenOyna()
    {
        Setup();
        StartCoroutine(CreateQuestions());
    }

    void Update()
    {
        // Pressing N while clickable runs the right-answer path for the current question.
        if (Input.GetKeyDown(KeyCode.N) && isClickable) StartCoroutine(Dogru());
    }

    IEnumerator OyunBitti()
    {
        //Sese 0.5 sn ara ver
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        ChangeMenuVisibility(bar, true);
        ChangeMenuVisibility(questionText.gameObject, false);
        ChangeMenuVisibility(boardImage.gameObject, false);
        ChangeMenuVisibility(imageText.gameObject, false);
        ChangeMenuVisibility(teacher, false);
        // Moves the teacher back 200 units directly, without the slide, while it is hidden,
        // balancing the last question's slide to the right.
        teacher.transform.localPosition = new Vector3(teacher.transform.localPosition.x - 200, teacher.transform.localPosition.y, teacher.transform.localPosition.z);
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].SetActive(false);
        }

        // Example: with 10 questions and two wrong clicks made after some right ones, correct is
        // 8, total is 10 and yuzde is 0.8.
        float yuzde = (float)correct / (float)total;
        barFill.DOFillAmount(yuzde, 1.5f).OnComplete(() =>
        {
            //%100
            if (yuzde == 1)
            {
                // Only a perfect score plays the effect, shows the smile and saves a 50-coin
                // bonus. In both cases the buttons appear after the bar fill ends.
                PlayGameSound(effectSound);
                ChangeMenuVisibility(smile, true);
                GameObject ovacion = Instantiate(soundManager.effect2);
                ovacion.transform.SetParent(transform);
                ovacion.transform.position = new Vector3(0, 0, 5);
                PlaySound(trueSounds[Random.Range(0, trueSounds.Length)]);

                CoinManager.Instance.SaveBonusCoin(50);
            }
            else
            {
                PlaySound(lastFalseSound);
                ChangeMenuVisibility(sad, true);
            }

            ChangeMenuVisibility(replayButton, true);
            ChangeMenuVisibility(continButton, true);

        });

        int basari = 0;
        // Tiers: 0.95 gives 100 coins, 0.8 gives 80, 0.6 gives 50 and anything under 0.5 gives 0.
        // These saves run at once, not after the bar animation.
        if (yuzde >= 0.9f)
        {
            basari = 100;
        }
        else if (yuzde >= 0.8f)
        {
            basari = 80;
        }
        else if (yuzde >= 0.50f)
        {
            basari = 50;
        }
        else
        {
            basari = 0;
        }

        CoinManager.Instance.SaveCoin(basari);
        // The elapsed whole seconds since startTime are saved with the lesson.
        endTime = System.DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        DataManager.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }
}
