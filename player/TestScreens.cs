using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject TestScreen() { return Go("TestScreen", Prefabs.transform); }
        private GameObject PdfScreen() { return Go("PdfScreen", Prefabs.transform); }
        private GameObject PlusScreen() { return Go("PlusScreen", Prefabs.transform); }
    }
}
