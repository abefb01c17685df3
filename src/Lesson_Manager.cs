/*
 * Declares a lesson type that adds nothing to BaseLesson.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Lesson_Manager : BaseLesson
{
}
