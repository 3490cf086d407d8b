// Part of the plain stand-in for the Unity engine (see UnityEngine.cs): the UI components the scripts set.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Image : Component
{
    public Color color = Color.white;
}

public class Slider : Component
{
    public float value, maxValue = 1;
}
