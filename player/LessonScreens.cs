using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private void BuildLessonScreens(LessonManager lessons)
        {
        }
    }
}
