using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject Game2Screen() { return Go("Game2Screen", Prefabs.transform); }
        private GameObject Game3Screen() { return Go("Game3Screen", Prefabs.transform); }
        private GameObject Game7Screen() { return Go("Game7Screen", Prefabs.transform); }
    }
}
