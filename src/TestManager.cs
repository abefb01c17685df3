/*
 * Runs a multiple-choice test of 10 or 20 questions. Each question comes from ContentList through
 * the index list rastgeleListe and has one AnswerClass entry in answers. Start sizes the test and
 * calls Setup before the first CreateQuestion coroutine. NextQuestion, BackQuestion and
 * OptionClicked move the shared counter and record choices. CheckButtonClicked tallies the
 * answers, sets isFinish and pays coins, and CloseResultPanel then replays the questions as a
 * read-only review that marks missed answers. Restart calls Setup again to clear the answers and
 * scores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestManager : BaseLesson
{
    [Header("TEST VARIABLES")]
    public GameObject questionsPanel = null;
    public GameObject resultsPanel = null;
    public GameObject[] options = null;
    public GameObject nextQuestionButton = null;
    public GameObject backQuestionButton = null;
    public GameObject checkButton = null;

    public Text questionTitle = null;

    public Text trueText = null;
    public Text falseText = null;
    public Text emptyText = null;

    public Sprite selectedSprite = null;
    public Sprite trueSprite = null;

    public GameObject restartButton = null;

    public GameObject trueSample = null;
    public GameObject selectedSample = null;

    /// <summary>
    /// Set once in Start. Setup sizes answers from it, it bounds counter, and it is the divisor of
    /// the score ratio.
    /// </summary>
    int questionsCount = 0;

    int trueCount = 0;
    int falseCount = 0;
    int emptyCount = 0;

    /// <summary>
    /// Holds the answer record for one question: a flag set once an option is chosen, the chosen
    /// option index (-1 until one is chosen), and whether that choice matched the expected answer.
    /// </summary>
    [System.Serializable]
    public class AnswerClass
    {
        public bool isaretlenmis = false;
        public int secilensikno = -1;
        public bool dogru = false;
    }

    List<AnswerClass> answers;

    /// <summary>
    /// True from CheckButtonClicked until Setup runs again. While it is set, OptionClicked ignores
    /// clicks and CreateQuestion marks the expected option of each question not answered correctly.
    /// </summary>
    bool isFinish = false;

    /// <summary>
    /// The unselected option look, read from options[0] in Start before any option is recolored,
    /// and used to clear highlights.
    /// </summary>
    Sprite optionsOrginalSprite;

    /// <summary>
    /// Index of the current question in answers and rastgeleListe. Because it is static, every
    /// TestManager shares this one value; Setup and CloseResultPanel reset it to 0.
    /// </summary>
    internal static int counter = 0;

    /// <summary>
    /// Makes sure the coin reward is paid at most once for this component, even after Restart,
    /// because Setup never clears it.
    /// </summary>
    bool isCheckButtonClicked = false;

    void Start()
    {
        // Lessons with dersid below 3 get 10 questions and all others get 20. This must be set
        // before Setup, which sizes answers from it.
        if (MenuManager.Instance.dersid < 3)
            questionsCount = 10;
        else
            questionsCount = 20;

        optionsOrginalSprite = options[0].GetComponent<Image>().sprite;

        nextQuestionButton.GetComponent<Image>().sprite = Ui.okDugmeSprite;
        backQuestionButton.GetComponent<Image>().sprite = Ui.okDugmeSprite;

        checkButton.GetComponent<Image>().sprite = Ui.bosSprite;

        restartButton.GetComponent<Image>().sprite = Ui.yenidenOyneSprite;

        Setup();

        // Question i is shown from ContentList[rastgeleListe[i]]. The list is built once here, so
        // Restart reuses the same questions.
        rastgeleListe = Helpers.RastgeleBenzersizSayilar(ContentList.Count, questionsCount);

        StartCoroutine(CreateQuestion());
    }

    void Setup()
    {
        isFinish = false;
        counter = 0;
        trueCount = 0;
        falseCount = 0;
        emptyCount = 0;

        ChangeMenuVisibility(questionsPanel, true);
        ChangeMenuVisibility(nextQuestionButton, true);
        ChangeMenuVisibility(objectImage, true);

        ChangeMenuVisibility(resultsPanel, false);
        ChangeMenuVisibility(backQuestionButton, false);

        ChangeMenuVisibility(restartButton, false);


        ChangeMenuVisibility(checkButton, false);

        ChangeMenuVisibility(trueSample, false);
        ChangeMenuVisibility(selectedSample, false);

        answers = new List<AnswerClass>();

        for (int i = 0; i < questionsCount; i++)
        {
            answers.Add(new AnswerClass { isaretlenmis = false, secilensikno = -1, dogru = false });
        }
    }

    IEnumerator CreateQuestion()
    {
        // Only the first seceneksayisi options of the current question are shown and clickable.
        // With a value of 3, the options past index 2 are hidden.
        for (int i = 0; i < options.Length; i++)
        {
            if (i < ContentList[rastgeleListe[counter]].seceneksayisi)
            {
                options[i].GetComponent<Button>().interactable = true;
                options[i].SetActive(true);
            }
            else
            {
                options[i].GetComponent<Button>().interactable = false;
                options[i].SetActive(false);
            }
        }

        // Cleared so that the wait below holds until the LoadFile callback assigns the new sprite.
        Image = null;

        Helpers.LoadFile<Sprite>(folderName, ContentList[rastgeleListe[counter]].resim, this, x => Image = x);

        yield return new WaitWhile(() => Image == null);

        objectImage.GetComponent<Image>().sprite = Image;

        // Restores the earlier selection when returning to an answered question; otherwise every
        // option gets the plain sprite.
        if (answers[counter].isaretlenmis)
        {
            for (int i = 0; i < options.Length; i++)
            {
                if (i == answers[counter].secilensikno)
                    options[i].GetComponent<Image>().sprite = selectedSprite;
                else
                    options[i].GetComponent<Image>().sprite = optionsOrginalSprite;
            }
        }
        else
        {
            for (int i = 0; i < options.Length; i++)
            {
                options[i].GetComponent<Image>().sprite = optionsOrginalSprite;
            }
        }

        // In review mode, for a question not answered correctly, the option whose label text
        // equals cevap is painted with trueSprite over any selection highlight.
        if (isFinish)
        {
            if (answers[counter].dogru == false)
            {
                for (int i = 0; i < options.Length; i++)
                {
                    if (ContentList[rastgeleListe[counter]].cevap == options[i].transform.GetComponentInChildren<Text>().text)
                    {
                        options[i].GetComponent<Image>().sprite = trueSprite;
                    }
                }
            }
        }

        CalculatePercentage(questionsCount);
    }

    public void NextQuestion()
    {
        // Example with 10 questions: moving from 8 to 9 reaches the last index, so the next button
        // hides and, before the test is finished, the check button appears.
        counter++;

        if (counter == questionsCount - 1)
        {
            nextQuestionButton.SetActive(false);

            if (isFinish == false)
                checkButton.SetActive(true);
        }
        else
        {
            backQuestionButton.SetActive(true);
            checkButton.SetActive(false);
        }

        // Wraps back to the first question if counter passes the end.
        if (counter == questionsCount)
            counter = 0;


        StartCoroutine(CreateQuestion());
    }

    public void BackQuestion()
    {
        counter--;

        // Reaching the first question hides the back button. Any other step back shows the next
        // button again and hides check, since the last question is no longer shown.
        if (counter == 0)
        {
            backQuestionButton.SetActive(false);
        }
        else
        {
            nextQuestionButton.SetActive(true);
            checkButton.SetActive(false);
        }


        // Wraps to the last question if counter goes below 0.
        if (counter < 0)
            counter = questionsCount - 1;

        StartCoroutine(CreateQuestion());
    }

    public void OptionClicked(GameObject option)
    {
        if (isFinish)
            return;

        // Clears every highlight first so that only the clicked option stays selected.
        for (int i = 0; i < options.Length; i++)
        {
            options[i].GetComponent<Image>().sprite = optionsOrginalSprite;
        }

        answers[counter].isaretlenmis = true;
        option.GetComponent<Image>().sprite = selectedSprite;

        // Maps the label text A to D onto indexes 0 to 3, which CreateQuestion uses to highlight
        // the choice again. Any other label leaves secilensikno as it was.
        switch (option.transform.GetComponentInChildren<Text>().text)
        {
            case "A":
                answers[counter].secilensikno = 0;
                break;

            case "B":
                answers[counter].secilensikno = 1;
                break;

            case "C":
                answers[counter].secilensikno = 2;
                break;

            case "D":
                answers[counter].secilensikno = 3;
                break;
        }

        // Correctness comes from comparing cevap with the option's label text, and each new click
        // overwrites it.
        if (ContentList[rastgeleListe[counter]].cevap == option.transform.GetComponentInChildren<Text>().text)
        {
            answers[counter].dogru = true;
        }
        else
        {
            answers[counter].dogru = false;
        }
    }

    public void CheckButtonClicked()
    {
        DataManager.Instance.SaveLesson();

        isFinish = true;

        // Answered questions count as true or false according to dogru and unanswered ones count
        // as empty, so the three counts add up to questionsCount.
        for (int i = 0; i < answers.Count; i++)
        {
            if (answers[i].isaretlenmis)
            {
                if (answers[i].dogru)
                    trueCount++;
                else
                    falseCount++;
            }
            else
            {
                emptyCount++;
            }

            trueText.text = trueCount.ToString();
            falseText.text = falseCount.ToString();
            emptyText.text = emptyCount.ToString();
        }

        questionsPanel.SetActive(false);
        resultsPanel.SetActive(true);

        // A perfect score plays effect1 under this object and saves a 50-coin bonus. This block is
        // not guarded by isCheckButtonClicked.
        if (trueCount == questionsCount)
        {
            var effect = Instantiate(soundManager.effect1);
            effect.transform.SetParent(transform);
            effect.transform.position = new Vector3(0, 0, 5f);

            CoinManager.Instance.SaveBonusCoin(50);
        }

        if (isCheckButtonClicked == false)
        {
            isCheckButtonClicked = true;

            // Example: 7 correct out of 10 gives 0.7, which falls in the 0.5 band and pays 50
            // coins; 18 out of 20 gives 0.9 and pays 100.
            float kacsoru = (float)trueCount / questionsCount;

            int coin = 0;

            if (kacsoru >= 0.9f)
                coin = 100;
            else if (kacsoru >= 0.8f)
                coin = 80;
            else if (kacsoru >= 0.5f)
                coin = 50;
            else
                coin = 0;

            CoinManager.Instance.SaveCoin(coin);
        }
    }

    public void CloseResultPanel()
    {
        // Starts the review from the first question. isFinish stays true, so the options stay
        // locked and missed answers are marked.
        counter = 0;

        ChangeMenuVisibility(trueSample, true);
        ChangeMenuVisibility(selectedSample, true);
        ChangeMenuVisibility(restartButton, true);

        ChangeMenuVisibility(checkButton, false);
        ChangeMenuVisibility(questionsPanel, true);
        ChangeMenuVisibility(resultsPanel, false);
        ChangeMenuVisibility(nextQuestionButton, true);
        ChangeMenuVisibility(backQuestionButton, false);

        StartCoroutine(CreateQuestion());
    }

    public void Restart()
    {
        // Setup clears isFinish, the answers and the counts and resets the panels before the first
        // question is shown again.
        Setup();

        StartCoroutine(CreateQuestion());
    }
}
