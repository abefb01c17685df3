using UnityEngine;

/// <summary>
/// The lesson screen of the Plus types (PlusA to PlusG): BaseLesson loads their rows; its word
/// tiles (Kelime) take their highlight colour from here.
/// </summary>
public class PlusManager : BaseLesson
{
    public Color selectedColor = Color.white;
}
