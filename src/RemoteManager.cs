/*
 * Fetches menu data and per-lesson tables from a remote server by form POSTs and keeps the parsed
 * results in public fields for other components to read. GetRemoteDB runs the categories request,
 * three submenu requests and the lesson-information request one after another. It then raises
 * remoteMenuDone, or remoteMenuBreak if any of them failed. GetLesson reads the lesson type, id
 * and chapter from MenuManager and fetches only the tables that type needs. It merges them into
 * table and then raises remoteLessonDone or remoteLessonBreak. Each response body is wrapped as
 * the value of a list field before JsonUtility parses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using LessonType = CaltarelConstants.LessonType;
using TableClass = CaltarelConstants.TableClass;

public class RemoteManager : Singleton<RemoteManager>
{
    /// <summary>
    /// Cached in Start. IGetLessons and IGetLesson read kalip, dersid and bolum from it, so
    /// GetLesson must not run before this object's Start has run.
    /// </summary>
    MenuManager menuManager;
    /// <summary>
    /// Filled by GetRemoteDB. A failed request leaves its field holding whatever it held before the
    /// call.
    /// </summary>
    public CaltarelConstants.Categories categories;
    public CaltarelConstants.Menues menues1;
    public CaltarelConstants.Menues menues2;
    public CaltarelConstants.Menues menues3;
    public CaltarelConstants.Infos infos;
    /// <summary>
    /// Merged rows of the last successful GetLesson, in the order table1, table2, table3,
    /// irregularVerbs, openEndedStories, oralTencePractice, plus, test. It is replaced by a new
    /// list on every GetLesson.
    /// </summary>
    public List<TableClass> table;
    /// <summary>
    /// One holder per lesson endpoint, each overwritten by IGetLesson for its value: table1 to
    /// table3 for 1 to 3, test for 4, plus for 5, openEndedStories for 6, irregularVerbs for 7 and
    /// oralTencePractice for 8.
    /// </summary>
    public CaltarelConstants.Table table1;
    public CaltarelConstants.Table table2;
    public CaltarelConstants.Table table3;
    public CaltarelConstants.Table test;
    public CaltarelConstants.Table plus;
    public CaltarelConstants.Table openEndedStories;
    public CaltarelConstants.Table irregularVerbs;
    public CaltarelConstants.Table oralTencePractice;

    /// <summary>
    /// Static so listeners can subscribe without a reference to the instance. Exactly one event of
    /// this pair fires at the end of each GetRemoteDB run.
    /// </summary>
    public static UnityAction remoteMenuBreak;
    public static UnityAction remoteMenuDone;
    /// <summary>
    /// Cleared by any failed menu request. Later requests in the same run still go ahead, and only
    /// the final check in IGetRemoteDB reads the flag.
    /// </summary>
    bool dbprocess = true;
    public static UnityAction remoteLessonBreak;
    public static UnityAction remoteLessonDone;
    /// <summary>
    /// Cleared by any failed IGetLesson request and read once after all lesson fetches finish.
    /// </summary>
    bool lessonprocess = true;
    void Start()
    {
        menuManager = Singleton<MenuManager>.Instance;
    }

    /// <summary>
    /// Resets the flag first so a failure from an earlier run does not carry over. A second call
    /// while a run is in progress starts another coroutine that shares the same flag and fields.
    /// </summary>
    public void GetRemoteDB()
    {
        Debug.Log(string.Format("<color=green>Getting Remote DB</color>"));
        dbprocess = true;
        StartCoroutine(IGetRemoteDB());
    }

    IEnumerator IGetRemoteDB()
    {
        // Each yield waits for the nested coroutine to finish, so the requests go out one at a
        // time in this order.
        yield return StartCoroutine(IGetCategories());

        yield return StartCoroutine(IGetMenues());

        yield return StartCoroutine(ILessonInformation());

        // For example, if only submenu 2 fails, menues2 keeps its old value, menues1, menues3 and
        // infos are updated, and remoteMenuBreak fires.
        if (dbprocess == false)
        {
            remoteMenuBreak?.Invoke();
        }
        else
        {
            remoteMenuDone?.Invoke();
        }
    }

    /// <summary>
    /// Posts the language prefix to the category endpoint and parses the reply into categories.
    /// </summary>
    IEnumerator IGetCategories()
    {
        string link = CaltarelConstants.CategoryLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
        UnityWebRequest request = UnityWebRequest.Post(link, form);

        // Suspends the coroutine until the request completes or fails.
        yield return request.SendWebRequest();

        string str = request.downloadHandler.text;

        // Any result other than Success, such as a connection, protocol or data-processing error,
        // counts as a failure, and the body read above is then unused.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(string.Format("<color=red>Category remote not done.</color>"));
            dbprocess = false;
        }
        else
        {
            Debug.Log(string.Format("<color=green>Category remote done.</color>"));
            // JsonUtility cannot parse a top-level array, so the reply is wrapped: a body of [a,b]
            // becomes {"list":[a,b]} and fills categories.list.
            str = "{\"list\":" + str + "}";
            categories = JsonUtility.FromJson<CaltarelConstants.Categories>(str);

        }
        // Releases the request's native resources and is reached on both branches.
        request.Dispose();
    }

    /// <summary>
    /// Fetches submenus 1, 2 and 3 in sequence. Each failure is recorded independently in
    /// dbprocess.
    /// </summary>
    IEnumerator IGetMenues()
    {
        yield return StartCoroutine(IGetMenu(1));
        yield return StartCoroutine(IGetMenu(2));
        yield return StartCoroutine(IGetMenu(3));
    }
    /// <summary>
    /// Sends the same request as categories plus the table number. tableno picks which of menues1,
    /// menues2 or menues3 receives the parsed reply, and only 1, 2 and 3 are handled.
    /// </summary>
    IEnumerator IGetMenu(int tableno)
    {
        string link = CaltarelConstants.SubMenuLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
        form.AddField(CaltarelConstants.tableNumberField, tableno);
        UnityWebRequest request = UnityWebRequest.Post(link, form);

        yield return request.SendWebRequest();

        string str = request.downloadHandler.text;

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(string.Format("<color=red>SubMenu{0} remote not done.</color>", tableno));
            dbprocess = false;
        }
        else
        {
            if (tableno == 1)
            {
                str = "{\"list\":" + str + "}";
                menues1 = JsonUtility.FromJson<CaltarelConstants.Menues>(str);
            }
            else if (tableno == 2)
            {
                str = "{\"list\":" + str + "}";
                menues2 = JsonUtility.FromJson<CaltarelConstants.Menues>(str);
            }
            else if (tableno == 3)
            {
                str = "{\"list\":" + str + "}";
                menues3 = JsonUtility.FromJson<CaltarelConstants.Menues>(str);
            }

            Debug.Log(string.Format("<color=green>SubMenu{0} remote done.</color>", tableno));


        }

        request.Dispose();
    }

    /// <summary>
    /// Posts the language prefix to the lesson-information endpoint and parses the reply into
    /// infos.
    /// </summary>
    IEnumerator ILessonInformation()
    {        
        string link = CaltarelConstants.LessonInformationLink;
        WWWForm form = new WWWForm();
        form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
        UnityWebRequest request = UnityWebRequest.Post(link, form);

        yield return request.SendWebRequest();

        string str = request.downloadHandler.text;

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(string.Format("<color=red>Lesson Information remote not done.</color>"));
            dbprocess = false;
        }
        else
        {
            Debug.Log(string.Format("<color=green>Lesson Information remote done.</color>"));
            str = "{\"list\":" + str + "}";
            infos = JsonUtility.FromJson<CaltarelConstants.Infos>(str);

        }
        request.Dispose();
    }

    /// <summary>
    /// Starts a fetch for the lesson MenuManager currently points at. The result arrives through
    /// remoteLessonDone or remoteLessonBreak.
    /// </summary>
    public void GetLesson()
    {
        lessonprocess = true;
        StartCoroutine(IGetLessons());
    }

    IEnumerator IGetLessons()
    {
        // A fresh list, so rows from a previous lesson never remain after this call.
        table = new List<TableClass>();
        // The chained assignment gives all eight holders one shared new Table. They stay the same
        // object until a successful fetch replaces a field.
        table1 = table2 = table3 = test = plus = openEndedStories = irregularVerbs = oralTencePractice = new CaltarelConstants.Table();
        // The lesson type chooses which endpoints to query: values 1 to 3 are lesson table
        // numbers, 4 is test, 5 plus, 6 open-ended stories, 7 irregular verbs and 8 oral practice.
        // A type that matches no case fetches nothing, so table ends empty and remoteLessonDone
        // still fires.
        switch (menuManager.kalip)
        {
            case LessonType.ImageAndInfo:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.TextAndInfo:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.ImageQuestionAnswer:
                yield return StartCoroutine(IGetLesson(2));
                break;
            // Yes/no question types need two tables, fetched one after the other. The rows of
            // table2 come before those of table3 in table.
            case LessonType.ImageQuestionYesNoAnswer:
                yield return StartCoroutine(IGetLesson(2));
                yield return StartCoroutine(IGetLesson(3));
                break;
            case LessonType.TextAndInfoDelay:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.ImageAndInfoPast:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.ImageQuestionAnswerPast:
                yield return StartCoroutine(IGetLesson(2));
                break;
            case LessonType.ImageQuestionYesNoAnswerPast:
                yield return StartCoroutine(IGetLesson(2));
                yield return StartCoroutine(IGetLesson(3));
                break;
            case LessonType.ImageAndInfoStoriesSubtitle:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.ImageAndInfoStoriesNoSubtitle:
                yield return StartCoroutine(IGetLesson(1));
                break;

            case LessonType.PlusA:
                yield return StartCoroutine(IGetLesson(5));
                break;

            case LessonType.PlusBD:
                yield return StartCoroutine(IGetLesson(5));
                break;

            case LessonType.PlusC:
                yield return StartCoroutine(IGetLesson(5));
                break;

            case LessonType.PlusE:
                yield return StartCoroutine(IGetLesson(5));
                break;

            case LessonType.PlusF:
                yield return StartCoroutine(IGetLesson(5));
                break;

            case LessonType.PlusG:
                yield return StartCoroutine(IGetLesson(5));
                break;

            case LessonType.Test:
                yield return StartCoroutine(IGetLesson(4));
                break;

            case LessonType.OpenEndedStories:
                yield return StartCoroutine(IGetLesson(6));
                break;

            case LessonType.IrregularVerbs:
                yield return StartCoroutine(IGetLesson(7));
                break;

            case LessonType.OralTencePractice:
                yield return StartCoroutine(IGetLesson(8));
                break;
            
            case LessonType.BasicStories:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.BasicStoriesText:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.Game1:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.Game2:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.Game3:
                yield return StartCoroutine(IGetLesson(2));
                break;
            case LessonType.Game4:
                yield return StartCoroutine(IGetLesson(3));
                break;

            case LessonType.Game5:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.Game6:
                yield return StartCoroutine(IGetLesson(1));
                break;
            case LessonType.Game7:
                yield return StartCoroutine(IGetLesson(2));
                break;
            case LessonType.Game8:
                yield return StartCoroutine(IGetLesson(3));
                break;
            case LessonType.StoriesGame4:
                yield return StartCoroutine(IGetLesson(1));
                break;

        }

        // On any failure table is left empty and no partial results are merged, even ones that
        // downloaded successfully.
        if (lessonprocess == false)
        {
            remoteLessonBreak?.Invoke();
        }
        else
        {
            // The null checks skip holders whose list is null, for example ones not fetched for
            // this lesson type. The order of these lines fixes the row order in table.
            if (table1.list != null) table.AddRange(table1.list);
            if (table2.list != null) table.AddRange(table2.list);
            if (table3.list != null) table.AddRange(table3.list);
            if (irregularVerbs.list != null) table.AddRange(irregularVerbs.list);
            if (openEndedStories.list != null) table.AddRange(openEndedStories.list);
            if (oralTencePractice.list != null) table.AddRange(oralTencePractice.list);
            if (plus.list != null) table.AddRange(plus.list);
            if (test.list != null) table.AddRange(test.list);
            Debug.Log(string.Format("<color=green>Table remote done.</color>"));
            remoteLessonDone?.Invoke();
        }
    }

    /// <summary>
    /// Builds the POST for one endpoint. Every request sends the language prefix and dersid. Values
    /// 1 to 3 also send their table number and bolum, 5 also sends bolum, and 4, 6, 7 and 8 send
    /// neither.
    /// </summary>
    IEnumerator IGetLesson(int value)
    {
        string link = string.Empty;
        WWWForm form = new WWWForm();
        if (value == 1)
        {
            link = CaltarelConstants.LessonLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.tableNumberField, 1);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
            form.AddField(CaltarelConstants.chaptureField, menuManager.bolum);
        }
        else if (value == 2)
        {
            link = CaltarelConstants.LessonLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.tableNumberField, 2);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
            form.AddField(CaltarelConstants.chaptureField, menuManager.bolum);
        }
        else if (value == 3)
        {
            link = CaltarelConstants.LessonLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.tableNumberField, 3);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
            form.AddField(CaltarelConstants.chaptureField, menuManager.bolum);
        }
        else if (value == 4)
        {
            link = CaltarelConstants.TestLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
        }

        else if (value == 5)
        {
            link = CaltarelConstants.PlusLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
            form.AddField(CaltarelConstants.chaptureField, menuManager.bolum);
        }

        else if (value == 6)
        {
            link = CaltarelConstants.OpenEndedLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
        }
        else if (value == 7)
        {
            link = CaltarelConstants.IrregularVerbsLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
        }
        else if (value == 8)
        {
            link = CaltarelConstants.OralTencePracticeLink;
            form.AddField(CaltarelConstants.languageField, CaltarelConstants.dbPrefix);
            form.AddField(CaltarelConstants.lessonIdField, menuManager.dersid);
        }
       

        UnityWebRequest request = UnityWebRequest.Post(link, form);

        yield return request.SendWebRequest();

        string str = request.downloadHandler.text;

        // On failure only the flag is cleared. The holder for this value keeps the shared Table
        // set in IGetLessons.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(string.Format("<color=red>Lesson Table remote not done.</color>"));
            lessonprocess = false;
        }
        else
        {
            Debug.Log(string.Format("<color=green>Lesson Table remote done.</color>"));

            // Each value's reply is wrapped the same way and parsed into its own holder. This
            // replaces the shared instance for that one field only.
            if (value == 1)
            {
                str = "{\"list\":" + str + "}";
                table1 = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }
            else if (value == 2)
            {
                str = "{\"list\":" + str + "}";
                table2 = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }
            else if (value == 3)
            {
                str = "{\"list\":" + str + "}";
                table3 = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }
            else if (value == 4)
            {
                str = "{\"list\":" + str + "}";
                test = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }

            else if (value == 5)
            {
                str = "{\"list\":" + str + "}";
                plus = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }

            else if (value == 6)
            {
                str = "{\"list\":" + str + "}";
                openEndedStories = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }
            else if (value == 7)
            {
                str = "{\"list\":" + str + "}";
                irregularVerbs = JsonUtility.FromJson<CaltarelConstants.Table>(str);

            }
            else if (value == 8)
            {
                str = "{\"list\":" + str + "}";
                oralTencePractice = JsonUtility.FromJson<CaltarelConstants.Table>(str);
            }

        }
        request.Dispose();
    }


}
