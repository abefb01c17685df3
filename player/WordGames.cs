using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject Game4Screen() { return Go("Game4Screen", Prefabs.transform); }
        private GameObject Game8Screen() { return Go("Game8Screen", Prefabs.transform); }
    }
}
