/*
 * Runs a three-choice quiz. Each content entry is loaded into an ObjectClass holding an image or
 * text, a question, an answer and optional clips. Questions are then shown one at a time, with the
 * correct answer and two distractors placed in answer slots. Start wires the buttons and calls
 * Setup, after which CreateObjectList loads the entries in order and starts CreateQuestions. A
 * correct click runs Dogru, which advances counter and chains to Yeniden for the next question or
 * to OyunBitti after the last one; a wrong click runs Yanlis, which lowers the score and shakes
 * the teacher's head. isClickable gates clicks, the N key and the answer sound buttons between
 * these phases.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game7Manager : BaseLesson
{
    //GAME VARIABLES
    [Header("GAME VARIABLES")]
    public GameObject smile;
    public GameObject sad;
    public GameObject bar;
    public Image barFill;

    public Image boardImage;

    public Text imageText;
    public Text questionText;

    public GameObject answerBar1;
    public GameObject answerBar2;
    public GameObject answerBar3;

    /// <summary>
    /// Slot order for the current question: the answer slot at index 0 gets the correct answer and
    /// the next two get distractors.
    /// </summary>
    public List<int> randomAnswersList;
    /// <summary>
    /// Answer strings already placed for the current question, used to reject duplicate
    /// distractors.
    /// </summary>
    public List<string> ans;


    /// <summary>
    /// Position in randomQuestionsList; incremented on each correct answer, and the game ends when
    /// it reaches objectList.Count.
    /// </summary>
    private int counter;
    /// <summary>
    /// Net score: plus one per correct answer, minus one per wrong click, but never below zero.
    /// </summary>
    private int correct;
    /// <summary>
    /// Number of questions shown so far; the divisor of the final ratio.
    /// </summary>
    private int total;
    /// <summary>
    /// Set true at the end of CreateQuestions and cleared in Dogru.
    /// </summary>
    private bool isClickable = false;

    public List<ObjectClass> objectList;
    //BUTTONS
    [Header("Buttons")]
    public GameObject replayButton;
    public GameObject continButton;

    //SOUNDS
    [Header("Sounds")]
    public AudioClip[] trueSounds;
    public AudioClip[] falseSounds;
    public AudioClip lastFalseSound;

    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;
    //PREFABS
    [Header("Prefabs")]
    //TEACHERS
    public List<GameObject> teachers;
    /// <summary>
    /// Teacher picked at random in Setup; all animations act on this one.
    /// </summary>
    GameObject teacher;
    //ANSWERS
    public GameObject[] answers;
    public Text[] answersTexts;
    public GameObject[] answersSoundButtons;
    public List<GameObject> soundButtons;

    /// <summary>
    /// Wires the buttons and skins and trims the teacher list for Turkish. Setup runs before
    /// loading because it picks the teacher and question order that CreateQuestions reads.
    /// </summary>
    void Start()
    {
        //BUTTONS EVENTS
        continButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            HomeButtonClick();
        });
        replayButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            OyunuYenidenOyna();
        });

        //BUTONS IMAGES
        answerBar1.GetComponent<Image>().sprite = Ui.altYaziSprite;
        answerBar2.GetComponent<Image>().sprite = Ui.altYaziSprite;
        answerBar3.GetComponent<Image>().sprite = Ui.altYaziSprite;
        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;

        foreach (var soundButton in soundButtons)
        {
            soundButton.GetComponent<Image>().sprite = Ui.sesDugmeSprite;
        }

        if (languageManager.caltarelLanguage == CaltarelConstants.CaltarelLanguage.Turkish)
        {
            // Two removals at index 1 drop the entries originally at indices 1 and 2, so the list
            // needs at least three teachers.
            teachers.RemoveAt(1);
            teachers.RemoveAt(1);
        }

        //GAME SETUP
        Setup();

        StartCoroutine(CreateObjectList());
    }

    /// <summary>
    /// Resets counters and visibility and picks a teacher; OyunuYenidenOyna calls it again for a
    /// replay.
    /// </summary>
    void Setup()
    {
        //VARIABLES
        correct = 0;
        total = 0;
        counter = 0;

        //VISIBILITY
        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        ChangeMenuVisibility(bar, false);
        ChangeMenuVisibility(soundButton, false);
        //FILL AMOUNT
        barFill.fillAmount = 0;

        for (int i = 0; i < answers.Length; i++)
        {
            ChangeMenuVisibility(answers[i], false);
        }

        //DISABLE ALL TEACHERS
        for (int i = 0; i < teachers.Count; i++)
        {
            ChangeMenuVisibility(teachers[i], false);
        }
        //ENABLE A RANDOM TEACHER
        teacher = teachers[Random.Range(0, teachers.Count)];
        ChangeMenuVisibility(teacher, true);
        // Arm pose reset; CreateQuestions sets it back to true when a question appears.
        teacher.GetComponent<Ogretmen>().isaretKol.SetBool("dur", false);

        //CREATE QUESTIONS LIST
        if (sirali == 1)
        {
            for (int i = 0; i < ContentList.Count; i++)
            {
                randomQuestionsList.Add(i);
            }
        }
        else
        {
            randomQuestionsList = Helpers.RastgeleBenzersizSayilar(ContentList.Count, ContentList.Count);
        }
    }

    /// <summary>
    /// Loads every ContentList entry into objectList in order, then starts the first question.
    /// </summary>
    IEnumerator CreateObjectList()
    {
        //CREATE OBJECT LIST
        objectList = new List<ObjectClass>();

        for (int i = 0; i < ContentList.Count; i++)
        {
            //ANSWER SESSION
            if (ContentList[i].resim_metindir == 0)
            {
                //TRY TO ASSIGN PICTURE
                Image = null;
                Helpers.LoadFile(folderName, ContentList[i].resim, this, (Sprite v) =>
                {
                    Image = v;
                });

                // Pauses the coroutine until the load callback assigns the sprite, so entries are
                // loaded one after another.
                yield return new WaitWhile(() => Image == null);
                ImageText = string.Empty;
            }
            else
            {
                //TRY TO ASSIGN TEXT
                Image = null;
                // Text entries keep Image null, which CreateQuestions later uses to choose the
                // text board.
                ImageText = ContentList[i].resim;
            }

            //TRY TO ASSIGN QUESSTION VOICE
            QuestionSound = null;
            // A clip is loaded only when its file name is set and AI speech is off; otherwise the
            // field stays null and SPK speaks the text instead.
            if (!string.IsNullOrEmpty(ContentList[i].soruses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile(folderName, ContentList[i].soruses, this, (AudioClip v) =>
                {
                    QuestionSound = v;
                });

                yield return new WaitWhile(() => QuestionSound == null);
            }

            //TRY TO ASSIGN ANSWER VOICE
            AnswerSound = null;
            if (!string.IsNullOrEmpty(ContentList[i].cevapses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[i].cevapses, this, (AudioClip v) =>
                {
                    AnswerSound = v;
                });

                yield return new WaitWhile(() => AnswerSound == null);
            }

            // Trimmed here so the distractor comparison in CreateQuestions treats answers that
            // differ only by surrounding whitespace as equal.
            string question = ContentList[i].soru.Trim();
            string answer = ContentList[i].cevap.Trim();

            objectList.Add(new ObjectClass()
            {
                resim = Image,
                resimyazi = ImageText,
                soru = question,
                cevap = answer,
                soruses = QuestionSound,
                cevapses = AnswerSound,
            });
        }

        StartCoroutine(CreateQuestions());
    }

    /// <summary>
    /// Builds and shows the question for objectList[randomQuestionsList[counter]], then animates
    /// the teacher and reveals the three answers 0.2 s apart before enabling clicks.
    /// </summary>
    IEnumerator CreateQuestions()
    {
        //CREATE QUESTION
        questionText.text = languageManager.CheckRTL(objectList[randomQuestionsList[counter]].soru);

        //CREATE ANSWERS
        randomAnswersList = Helpers.RastgeleBenzersizSayilar(3, 3);

        // dogrucevap marks which slot KelimeTiklandi treats as correct.
        answers[randomAnswersList[0]].GetComponent<CevapDugme>().dogrucevap = true;
        answers[randomAnswersList[1]].GetComponent<CevapDugme>().dogrucevap = false;
        answers[randomAnswersList[2]].GetComponent<CevapDugme>().dogrucevap = false;

        ans = new List<string>();

        answersTexts[randomAnswersList[0]].text = languageManager.CheckRTL(objectList[randomQuestionsList[counter]].cevap);
        answersSoundButtons[randomAnswersList[0]].GetComponent<Game7SoundData>().sound = objectList[randomQuestionsList[counter]].cevapses;
        answersSoundButtons[randomAnswersList[0]].GetComponent<Game7SoundData>().text = objectList[randomQuestionsList[counter]].cevap;

        // Answers are stored raw, as the distractors are compared, so an entry equal to the
        // correct answer is never shown twice.
        ans.Add(objectList[randomQuestionsList[counter]].cevap);

        // i counts filled slots and starts at 1 because slot 0 holds the correct answer. Random
        // entries are drawn until two answer texts not yet in ans are found, so objectList needs
        // at least three different answers for the loop to end. With answers A, B, B, C and
        // correct A, drawing B fills slot 1, drawing B again is rejected, and C fills slot 2.
        int i = 1;
        do
        {
            var x = UnityEngine.Random.Range(0, objectList.Count);
            bool empty = true;

            foreach (var item1 in ans)
            {
                if (item1 == objectList[x].cevap)
                {
                    empty = false;
                    break;
                }
            }

            if (empty)
            {
                answersTexts[randomAnswersList[i]].text = languageManager.CheckRTL(objectList[x].cevap);
                answersSoundButtons[randomAnswersList[i]].GetComponent<Game7SoundData>().sound = objectList[x].cevapses;
                answersSoundButtons[randomAnswersList[i]].GetComponent<Game7SoundData>().text = objectList[x].cevap;

                ans.Add(objectList[x].cevap);
                i++;
            }

        } while (i < 3);

        //CREATE BOARD
        if (objectList[randomQuestionsList[counter]].resim != null)
        {
            // Entries with a loaded sprite show the image board; text entries, where resim is
            // null, show imageText instead.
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

        //SHOW TEACHER & ANSWERS
        teacher.GetComponent<Ogretmen>().isaretKol.SetBool("dur", true);
        questionText.gameObject.SetActive(true);

        //PLAY QUESTION VOICE
        if (!settingsManager.aISounds)
        {
            // With AI speech off, the loaded question clip plays and is stored in ActiveSound;
            // otherwise SPK speaks the question text.
            ActiveSound = objectList[randomQuestionsList[counter]].soruses;
            soundManager.speakSoundSource.PlayOneShot(objectList[randomQuestionsList[counter]].soruses);
        }
        else
        {
            SPK(objectList[randomQuestionsList[counter]].soru, soundManager.speakSoundSource, true);
        }

        //BOY SHOW ANIMATION
        teacher.GetComponent<Ogretmen>().HedefeKaydir(new Vector3(teacher.transform.localPosition.x + 200f, teacher.transform.localPosition.y, teacher.transform.localPosition.z));
        // The teacher slides 200 units right. Yeniden slides it back by the same amount and
        // OyunBitti moves it back directly, so its x returns to the start each round.
        yield return new WaitForSeconds(0.2f);
        // Restores the head to unmirrored scale; Yeniden leaves it at x -1 between questions.
        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.2f);

        teacher.GetComponent<Ogretmen>().sagKol.SetBool("goster", true);

        answers[0].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        answers[1].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        answers[2].SetActive(true);

        // From here until Dogru runs, clicks, the N key and the answer sound buttons are accepted.
        isClickable = true;
        // Counted once per question shown, regardless of how many wrong clicks follow.
        total++;
        ChangeMenuVisibility(soundButton, true);

        CalculatePercentage(objectList.Count);
    }

    //ANSWER BUTTON EVENT
    public void KelimeTiklandi(GameObject tiklanan)
    {
		// Ignores clicks while answers are animating in or after the correct one was chosen.
		if (!isClickable)
		{
			return;
		}

		// Wrong clicks leave isClickable true, so the player keeps trying on the same question.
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
        // Cleared first so a second click or N press during the delays cannot score the same
        // question twice.
        isClickable = false;

        PlayGameSound(trueSound);

        if (!settingsManager.aISounds)
        {
            ActiveSound = objectList[randomQuestionsList[counter]].cevapses;
            soundManager.speakSoundSource.PlayOneShot(objectList[randomQuestionsList[counter]].cevapses);
        }
        else
        {
            SPK(objectList[randomQuestionsList[counter]].cevap, soundManager.speakSoundSource, true);
        }

        // counter advances before the waits, so the end check below compares answered questions
        // with objectList.Count.
        correct++;
        counter++;

        yield return new WaitForSeconds(0.5f);
        // Waits for the spoken answer to finish before moving on.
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
    public void Sayy(AudioClip a, string t)
    {
        // Answer sound buttons stay silent outside the answering window.
        if (!isClickable)
            return;

        if (!settingsManager.aISounds)
        {
            soundManager.speakSoundSource.PlayOneShot(a);
        }
        else
        {

            SPK(t, soundManager.speakSoundSource, true);
        }
    }

    void Yanlis()
    {
        PlayGameSound(falseSounds[UnityEngine.Random.Range(0, falseSounds.Length)]);

        // Example: a wrong click on the first question, with correct at 0, costs nothing; after
        // two correct answers, one wrong click drops correct to 1.
        if (correct != 0)
            correct--;

        StartCoroutine(KafaSalla());
    }

    /// <summary>
    /// Shakes the head by flipping its x scale four times at 0.1 s intervals, ending unmirrored.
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
    /// Hides the current answers and returns the teacher before building the next question; the
    /// head is mirrored here and restored in CreateQuestions.
    /// </summary>
    IEnumerator Yeniden()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        //HIDE ALL ANSWERS
        teacher.GetComponent<Ogretmen>().sagKol.SetBool("goster", false);
        teacher.GetComponent<Ogretmen>().isaretKol.SetBool("dur", false);

        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].SetActive(false);
        }

        teacher.GetComponent<Ogretmen>().HedefeKaydir(new Vector3(teacher.transform.localPosition.x - 200f, teacher.transform.localPosition.y, teacher.transform.localPosition.z));

        teacher.GetComponent<Ogretmen>().kafa.transform.localScale = new Vector3(-1, 1, 1);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CreateQuestions());
    }

    /// <summary>
    /// Reuses the loaded objectList, so only Setup and CreateQuestions run again, not
    /// CreateObjectList.
    /// </summary>
    public void OyunuYenidenOyna()
    {
        Setup();
        StartCoroutine(CreateQuestions());
    }

    private void Update()
    {
        // Pressing N counts as a correct answer without a click, while a click would be taken.
        if (Input.GetKeyDown(KeyCode.N) && isClickable)
        {
            StartCoroutine(Dogru());
        }
    }

    /// <summary>
    /// Runs after the last correct answer: hides the quiz, fills the score bar to correct/total,
    /// then shows the result face and the replay and continue buttons.
    /// </summary>
    IEnumerator OyunBitti()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);

        //SCORE BAR
        ChangeMenuVisibility(bar, true);

        //HIDE QUESTIONS & ANSWERS
        ChangeMenuVisibility(questionText.gameObject, false);
        ChangeMenuVisibility(boardImage.gameObject, false);
        ChangeMenuVisibility(imageText.gameObject, false);
        ChangeMenuVisibility(teacher, false);
        // Moves the teacher back 200 units without a tween, so the next round's slide starts from
        // the original position.
        teacher.transform.localPosition = new Vector3(teacher.transform.localPosition.x - 200f, teacher.transform.localPosition.y, teacher.transform.localPosition.z);
        ChangeMenuVisibility(soundButton, false);

        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].SetActive(false);
        }
        //ANIMATE BAR
        float oran = (float)correct / (float)total;

        barFill.DOFillAmount(oran, 1.5f).OnComplete(() =>
        {
            // Exact equality, so the smile, effect and 50 bonus coins need every question counted
            // with no net wrong clicks.
            if (oran == 1)
            {
                PlayGameSound(effectSound);

                ChangeMenuVisibility(smile, true);
                GameObject effectInstance = Instantiate(soundManager.effect2);
                effectInstance.transform.SetParent(transform);
                effectInstance.transform.position = new Vector3(0, 0, 5);

                PlaySound(trueSounds[UnityEngine.Random.Range(0, trueSounds.Length)]);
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


        //CALCULATE COIN & SAVE DATA
		int para = 0;
        // Coins are computed and saved at once, not after the bar animation; the 0.75 from the
        // example above falls in the 0.5 band and earns 50.
        if (oran >= 0.9f)
        {
            para = 100;
        }
        else if (oran >= 0.8f)
        {
            para = 80;
        }
        else if (oran >= 0.5f)
        {
            para = 50;
        }
        else
        {
            para = 0;
        }

        Singleton<CoinManager>.Instance.SaveCoin(para);
        // The time from startTime to now is saved, truncated to whole seconds.
        endTime = System.DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        Singleton<DataManager>.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }

    /// <summary>
    /// Order in which content indices are asked; filled in Setup and indexed by counter.
    /// </summary>
    public List<int> randomQuestionsList = new List<int>();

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
}
