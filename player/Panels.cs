using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject SettingsPanel()
        {
            return Panel("SettingsPanel");
        }

        private GameObject CallPanel()
        {
            return Panel("CallPanel");
        }
    }
}
