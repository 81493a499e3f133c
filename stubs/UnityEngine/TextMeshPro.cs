// Stand-in for TextMeshPro's UI text: only the members the game's scripts call.
namespace TMPro;

public class TextMeshProUGUI : UnityEngine.Behaviour
{
    public string text = "";

    public void SetText(string sourceText) => text = sourceText;
}
