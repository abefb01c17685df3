/*
 * Runs a sentence-building game: each content item becomes a sentence entry holding an image or
 * caption text, an optional clip, and its trimmed text split on spaces into words. Each round
 * plays the sentence, shows its picture or caption on the crab, and spawns one moving word object
 * per word at shuffled target points. The player taps the words in sentence order, and
 * KelimeTiklandi checks each tap against the word at clickCount. After the last word of a round,
 * the next round starts once the audio ends. After the last round, correct divided by total fills
 * the bar and sets the coin award, and a hand hint repeats until the first correct tap stores a
 * PlayerPrefs key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game2Manager : BaseLesson
{
    #region Fields
    /// <summary>
    /// One loaded sentence: the text, its words split on single spaces, either a sprite or caption
    /// text, and a clip that stays null when no file was loaded.
    /// </summary>
    [System.Serializable]
    public class ObjectClass
    {
        public string cumle;
        public Sprite resim;
        public string resimyazi;
        public string[] kelimeler;
        public AudioClip metinses;

    }

    /// <summary>
    /// Filled by CreateObjectList in loading order; rounds reach it through randomQuestionsList,
    /// never by position directly.
    /// </summary>
    public List<ObjectClass> objects;

    /// <summary>
    /// Round order: entry counter is the index into objects for the current round.
    /// </summary>
    List<int> randomQuestionsList = new List<int>();

    [Header("GAME VARIABLES")]
    public GameObject smile;
    public GameObject sad;
    public GameObject bar;
    public Image barFill;
    public GameObject yengec;
    /// <summary>
    /// Words whose direction is 1 start at the right point and the others at the left, then move
    /// under allSpawnPoint; finished words fly to the opposite point.
    /// </summary>
    public GameObject rightSpawnPoint, leftSpawnPoint, allSpawnPoint;

    [Header("Buttons")]
    public GameObject replayButton, continButton;

    [Header("Prefabs")]
    public GameObject[] targetPoints;
    public GameObject[] wordPrefabs;

    [Header("Sounds")]
    public AudioClip[] trueSounds, falseSounds;
    public AudioClip lastFalseSound;
    public AudioClip trueSound;
    public AudioClip falseSound;
    public AudioClip effectSound;

    private List<int> randomSpawnList;
    /// <summary>
    /// Handle to the latest hint-loop coroutine; the loop replaces it each cycle so KelimeTiklandi
    /// stops the current one.
    /// </summary>
    private Coroutine again;
    /// <summary>
    /// counter is the current round; clickCount counts the words tapped correctly this round, which
    /// is also the index of the word expected next.
    /// </summary>
    private int counter, clickCount;
    /// <summary>
    /// correct rises on each right tap and drops on each wrong one, never below zero; total is the
    /// word count over all sentences, and correct/total is the final score.
    /// </summary>
    private int correct, total;

    /// <summary>
    /// The loop in CreateQuestions runs backwards, so spawnWords[0] holds the last word of the
    /// sentence.
    /// </summary>
    List<GameObject> spawnWords = new List<GameObject>();
    /// <summary>
    /// The key's presence means the hint has been dismissed; it joins a licence prefix with a fixed
    /// game name.
    /// </summary>
    private string prefs;

    #endregion

    #region Methods
    void Start()
    {
        prefs = CaltarelConstants.LicenceKeyPrefs + "elyardim_oyun2";

        continButton.GetComponent<Button>().onClick.AddListener(() => HomeButtonClick());
        replayButton.GetComponent<Button>().onClick.AddListener(() => OyunuYenidenOyna());

        ChangeMenuVisibility(startText, true);
        ChangeMenuVisibility(startBar, true);

        replayButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;
        continButton.GetComponent<Image>().sprite = Ui.bosSprite;

        // Setup runs before loading so that randomQuestionsList exists when CreateQuestions first
        // reads it.
        Setup();
        

        StartCoroutine(CreateObjectList());

    }

    void Setup()
    {
        ChangeMenuVisibility(smile, false);
        ChangeMenuVisibility(sad, false);
        ChangeMenuVisibility(bar, false);
        ChangeMenuVisibility(replayButton, false);
        ChangeMenuVisibility(continButton, false);
        barFill.fillAmount = 0;

        // Resetting total here is why OyunuYenidenOyna sums the word counts again.
        correct = 0;
        total = 0;
        counter = 0;
        clickCount = 0;
        startText.GetComponent<Text>().text = "";

        // When sirali is 1, the indices 0 to Count-1 are appended in order; otherwise the Helpers
        // result gives the round order.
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
    /// Loads one item at a time and waits for each load callback before moving on, so entries stay
    /// in loop order; the first round starts only when all are built.
    /// </summary>
    IEnumerator CreateObjectList()
    {
        objects = new List<ObjectClass>();

        for (int i = 0; i < ContentList.Count; i++)
        {
            //RESİM
            if (ContentList[rastgeleListe[i]].resim_metindir == 0)
            {
                // A resim_metindir of 0 means resim is a file name loaded as a sprite; Image is
                // cleared first so the wait ends on this load's callback rather than on an earlier
                // sprite.
                Image = null;
                Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[i]].resim, this, (Sprite v) => { Image = v; });
                yield return new WaitWhile(() => Image == null);
            }
            else
            {
                Image = null;
                // Other values treat resim as caption text and leave the sprite null, and
                // CreateQuestions later shows the text instead.
                ImageText = ContentList[rastgeleListe[i]].resim;
            }

            //SES
            TextSound = null;
            // The clip is loaded only when ses is non-empty and AI sounds are off; otherwise
            // metinses stays null and the sentence is spoken through SPK.
            if (!string.IsNullOrEmpty(ContentList[rastgeleListe[i]].ses) && !settingsManager.aISounds)
            {
                Helpers.LoadFile<AudioClip>(folderName, ContentList[rastgeleListe[i]].ses, this, (AudioClip v) => { TextSound = v; });
                yield return new WaitWhile(() => TextSound == null);
            }


            //METİN
            Text = ContentList[rastgeleListe[i]].metin.Trim();
            // "Ali topu at" gives three words; two spaces in a row yield an empty entry that still
            // counts as a word.
            string[] res = Text.Split(' ');


            objects.Add(new ObjectClass() { resim = Image, resimyazi = ImageText, cumle = Text, kelimeler = res, metinses = TextSound });
        }

        // Sentences of 3 and 4 words give total = 7.
        foreach (var item in objects)
        {
            total += item.kelimeler.Length;
        }

        CreateQuestions();
    }
    void CreateQuestions()
    {
        if (!settingsManager.aISounds)
        {
            ActiveSound = objects[randomQuestionsList[counter]].metinses;
            soundManager.speakSoundSource.PlayOneShot(objects[randomQuestionsList[counter]].metinses);
        }
        else
        {
            SPK(objects[randomQuestionsList[counter]].cumle, soundManager.speakSoundSource, true);
        }
        //yengec resmi atamalari
        if (objects[randomQuestionsList[counter]].resim != null)
        {
            // The picture is shown when a sprite was loaded; otherwise the caption, passed through
            // CheckRTL, goes into the crab's text.
            yengec.GetComponent<Yengec>().foto.GetComponent<Image>().sprite = objects[randomQuestionsList[counter]].resim;
        }
        else
        {
            yengec.GetComponent<Yengec>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[counter]].resimyazi);
        }

        int randomLength = objects[randomQuestionsList[counter]].kelimeler.Length;
        // Shuffled target indices pair each word with its own target point.
        randomSpawnList = Helpers.RastgeleBenzersizSayilar(targetPoints.Length, targetPoints.Length);
        spawnWords = new List<GameObject>();
        // Runs from the last word to the first, so each id equals the word's index in the
        // sentence.
        for (int i = randomLength - 1; i >= 0; i--)
        {
            var temp = Instantiate(wordPrefabs[Random.Range(0, wordPrefabs.Length)]);
            spawnWords.Add(temp);

            temp.GetComponent<RastgeleHareket>().id = i;
            // Ayarla picks yon as -1 or 1 and flips both the word and its text child by that sign.
            temp.GetComponent<RastgeleHareket>().Ayarla();

            // Left-spawned words get x scale -1 under their spawn point, and Ayarla flipped the
            // text by the same -1, so the text still reads forward.
            if (temp.GetComponent<RastgeleHareket>().yon == 1)
            {
                temp.transform.SetParent(rightSpawnPoint.transform);
                temp.transform.localScale = new Vector3(1, 1, 1);
                temp.transform.position = rightSpawnPoint.transform.position;
            }
            else
            {
                temp.transform.SetParent(leftSpawnPoint.transform);
                temp.transform.localScale = new Vector3(-1, 1, 1);
                temp.transform.position = leftSpawnPoint.transform.position;
            }

            // SetParent keeps the world position, so the word stays at its spawn point under the
            // shared parent.
            temp.transform.SetParent(allSpawnPoint.transform);
            // baslangicpoz is the home point the word wanders around once HedefeGit has brought it
            // there.
            temp.GetComponent<RastgeleHareket>().baslangicpoz = targetPoints[randomSpawnList[i]].transform.position;
            temp.GetComponent<RastgeleHareket>().HedefeGit(targetPoints[randomSpawnList[i]].transform.position);

            // The displayed text is passed through CheckRTL, which is why KelimeTiklandi runs the
            // expected word through CheckRTL before comparing.
            temp.GetComponent<RastgeleHareket>().yazi.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[counter]].kelimeler[i]);

            // While the key is absent, YardimEt runs once per spawned word, each time aiming the
            // hand at the first word's target.
            if (!PlayerPrefs.HasKey(prefs))
            {
                YardimEt();
            }
        }

        CalculatePercentage(objects.Count);
    }

    /// <summary>
    /// Called by a word's tap with its displayed text. In "Ali topu at", the first tap must be
    /// "Ali"; tapping "at" first plays a wrong sound instead.
    /// </summary>
    public void KelimeTiklandi(GameObject tiklanan, string yazi)
    {
        if (Singleton<LanguageManager>.Instance.CheckRTL(objects[randomQuestionsList[counter]].kelimeler[clickCount]) == yazi)
        {
            // The first correct tap ever stores the key, stops the hint loop and hides the hand;
            // later taps skip this because the key now exists.
            if (!PlayerPrefs.HasKey(prefs))
            {
                PlayerPrefs.SetInt(prefs, 1);
                StopCoroutine(again);
                hand.GetComponent<El>().Kaybol();

            }

            // Arabic prepends the RTL-processed word with its space so the sentence builds from
            // right to left; other languages append the tapped text.
            if(Singleton<LanguageManager>.Instance.caltarelLanguage==CaltarelConstants.CaltarelLanguage.Arabic)
            {
                startText.GetComponent<Text>().text = Singleton<LanguageManager>.Instance.CheckRTL(" "+ objects[randomQuestionsList[counter]].kelimeler[clickCount]) + startText.GetComponent<Text>().text;
            }
            else
            {
                startText.GetComponent<Text>().text += " " + yazi;
            }
            PlayGameSound(trueSound);
            // bitti makes the word ignore later taps and makes its motion coroutine send it off
            // screen.
            tiklanan.GetComponent<RastgeleHareket>().bitti = true;
            correct++;
            clickCount++;

            if (clickCount == objects[randomQuestionsList[counter]].kelimeler.Length)
            {
                // counter advances first, which is why the finished sentence is replayed through
                // counter - 1.
                counter++;
                if (!settingsManager.aISounds)
                {
                    ActiveSound = objects[randomQuestionsList[counter - 1]].metinses;
                    soundManager.speakSoundSource.PlayOneShot(objects[randomQuestionsList[counter - 1]].metinses);
                }
                else
                {
                    SPK(objects[randomQuestionsList[counter - 1]].cumle, soundManager.speakSoundSource, true);
                }

                // After the last round, OyunBitti shows the score; otherwise Yeniden sets up the
                // next round.
                if (counter == objects.Count)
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
            // Wrong taps cost a point only when there is one to lose: tapping wrong first in a
            // 3-word round and then all three right still ends at 3 of 3.
            PlayGameSound(falseSounds[Random.Range(0, falseSounds.Length)]);
            if (correct != 0)
                correct--;
        }
    }

    IEnumerator Yeniden()
    {
        // Waits until the replayed sentence has finished before clearing the built text and
        // spawning the next words.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);
        clickCount = 0;
        startText.GetComponent<Text>().text = "";
        CreateQuestions();
    }

    public void OyunuYenidenOyna()
    {
        // Restarts the crab; objects are already loaded, so only the counters and the word total
        // are rebuilt before the first round.
        yengec.GetComponent<Yengec>().Basla();
        Setup();
        foreach (var item in objects)
        {
            total += item.kelimeler.Length;
        }
        CreateQuestions();
    }

    private void Update()
    {
        // The N key completes the current round: it appends every word, marks every spawned word
        // done and counts each as correct.
        if(Input.GetKeyDown(KeyCode.N))
        {
            for (int i = 0; i < objects[randomQuestionsList[counter]].kelimeler.Length; i++)
            {
                startText.GetComponent<Text>().text += " " + objects[randomQuestionsList[counter]].kelimeler[i];
                spawnWords[i].GetComponent<RastgeleHareket>().bitti = true;
                correct++;
                clickCount++;

                if (clickCount == objects[randomQuestionsList[counter]].kelimeler.Length)
                {
                    counter++;
                    if (!settingsManager.aISounds)
                    {
                        ActiveSound = objects[randomQuestionsList[counter - 1]].metinses;
                        soundManager.speakSoundSource.PlayOneShot(objects[randomQuestionsList[counter - 1]].metinses);
                    }
                    else
                    {
                        SPK(objects[randomQuestionsList[counter - 1]].cumle, soundManager.speakSoundSource, true);
                    }

                    if (counter == objects.Count)
                    {
                        StartCoroutine(OyunBitti());
                    }
                    else
                    {
                        StartCoroutine(Yeniden());
                    }
                    // Returning here stops the loop from reading the next sentence in the same
                    // frame.
                    return;
                }
            }
        }
    }

    void YardimEt()
    {
        hand.GetComponent<El>().Kaybol();
        // randomSpawnList[0] is word 0's target, so the hand points where the first word of the
        // sentence settles.
        hand.transform.position = targetPoints[randomSpawnList[0]].transform.position;
        again = StartCoroutine(ElGorunKaybol());
    }

    IEnumerator ElGorunKaybol()
    {
        // The hand shows for 0.5 s only once spawnWords[0] has reached its target; before that,
        // each cycle just hides it and waits 0.5 s.
        if (spawnWords[0].GetComponent<RastgeleHareket>().esasYerineVardi)
        {
            hand.GetComponent<El>().Gorun();
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0f);
        }

        hand.GetComponent<El>().Kaybol();

        if (!PlayerPrefs.HasKey(prefs))
        {
            yield return new WaitForSeconds(0.5f);
            StopCoroutine(again);
            // The loop stores its own restart in again so that KelimeTiklandi can stop whichever
            // cycle is running.
            again = StartCoroutine(ElGorunKaybol());
        }
    }

    IEnumerator OyunBitti()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitWhile(() => soundManager.speakSoundSource.isPlaying);
        ChangeMenuVisibility(bar, true);

        // With correct 9 of total 10, yuzde is 0.9, which gives 100 coins but the sad face,
        // because only exactly 1 counts as perfect.
        float yuzde = correct / (float)total;

        startText.GetComponent<Text>().text = "";

        // The bar tweens for 1.5 s, and the result screen, crab exit and buttons appear on
        // completion; coins and lesson time are saved right away, without waiting for the tween.
        barFill.DOFillAmount(yuzde, 1.5f).OnComplete(() =>
        {
            if (yuzde == 1)
            {
                PlayGameSound(effectSound);
                ChangeMenuVisibility(smile, true);
                var effect = Instantiate(soundManager.effect2);
                effect.transform.SetParent(transform);
                effect.transform.position = new Vector3(0, 0, 5);
                PlaySound(trueSounds[Random.Range(0, trueSounds.Length)]);
                // A perfect score also adds a 50-coin bonus on top of the threshold award.
                CoinManager.Instance.SaveBonusCoin(50);
            }
            else
            {
                PlaySound(lastFalseSound);
                ChangeMenuVisibility(sad, true);
            }
            yengec.GetComponent<Yengec>().bitti = true;
            ChangeMenuVisibility(replayButton, true);
            ChangeMenuVisibility(continButton, true);
        });

        int coin = 0;

        // Thresholds are checked from the top: 0.95 gives 100, 0.85 gives 80, 0.75 gives 50, and
        // anything under 0.5 gives 0.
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

        CoinManager.Instance.SaveCoin(coin);
        endTime = System.DateTime.Now;
        timeSpan = endTime.Subtract(startTime);
        // The lesson duration is truncated to whole seconds.
        DataManager.Instance.SaveLesson(startTime, endTime, (int)timeSpan.TotalSeconds);
    }
    #endregion
}
