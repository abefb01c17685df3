using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject Game1Screen() { return Go("Game1Screen", Prefabs.transform); }
        private GameObject Game5Screen() { return Go("Game5Screen", Prefabs.transform); }
        private GameObject Game6Screen() { return Go("Game6Screen", Prefabs.transform); }
    }
}
