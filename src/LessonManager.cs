/*
 * Shows the screen for the lesson type MenuManager holds in kalip. LoadLesson first destroys any
 * screen it opened before, then instantiates the prefab ScreenFor picks under spawnHolder and
 * keeps it in sceneName, so these methods keep at most one lesson screen open. ScreenFor gives Pdf
 * and Test their own prefabs, sends all six Plus types to the shared plus screen and the games to
 * gameScreens by index, and falls back to the plain lesson screen for any other type.
 */
using LeastSquares.Overtone;
using UnityEngine;

/// <summary>
/// Opens the screen of the lesson type MenuManager chose and closes it again; its speech engine
/// and voice read the lessons aloud.
/// </summary>
public class LessonManager : Singleton<LessonManager>
{
    public TTSEngine Engine;
    public TTSVoice Voice;

    [SerializeField] private Transform spawnHolder;
    [Header("Lesson screens")]
    [SerializeField] private GameObject lessonScreen;
    [SerializeField] private GameObject plusScreen;
    [SerializeField] private GameObject testScreen;
    [SerializeField] private GameObject pdfScreen;
    /// <summary>Game1 to Game8 in order; StoriesGame4 plays on the Game4 screen.</summary>
    [SerializeField] private GameObject[] gameScreens;

    /// <summary>The open lesson screen.</summary>
    internal GameObject sceneName;

    public void LoadLesson()
    {
        UnloadLesson();
        sceneName = Instantiate(ScreenFor(Singleton<MenuManager>.Instance.kalip), spawnHolder);
    }

    public void UnloadLesson()
    {
        // Destroy takes effect at the end of the frame; clearing the field at once keeps a second
        // call from destroying the same object again.
        if (sceneName != null) Destroy(sceneName);
        sceneName = null;
    }

    private GameObject ScreenFor(CaltarelConstants.LessonType type)
    {
        switch (type)
        {
            case CaltarelConstants.LessonType.Pdf: return pdfScreen;
            case CaltarelConstants.LessonType.Test: return testScreen;
            case CaltarelConstants.LessonType.PlusA:
            case CaltarelConstants.LessonType.PlusBD:
            case CaltarelConstants.LessonType.PlusC:
            case CaltarelConstants.LessonType.PlusE:
            case CaltarelConstants.LessonType.PlusF:
            case CaltarelConstants.LessonType.PlusG: return plusScreen;
            // gameScreens needs at least eight entries; for example Game8 reads index 7, and a
            // shorter array throws IndexOutOfRangeException.
            case CaltarelConstants.LessonType.Game1: return gameScreens[0];
            case CaltarelConstants.LessonType.Game2: return gameScreens[1];
            case CaltarelConstants.LessonType.Game3: return gameScreens[2];
            case CaltarelConstants.LessonType.Game4:
            case CaltarelConstants.LessonType.StoriesGame4: return gameScreens[3];
            case CaltarelConstants.LessonType.Game5: return gameScreens[4];
            case CaltarelConstants.LessonType.Game6: return gameScreens[5];
            case CaltarelConstants.LessonType.Game7: return gameScreens[6];
            case CaltarelConstants.LessonType.Game8: return gameScreens[7];
            default: return lessonScreen;
        }
    }
}
