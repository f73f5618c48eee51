// Stand-in for Unity's engine: UnityEngine.TextMesh; a change of text is reported to the engine's
// TextChanged event.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        private string current = "";

        public Color color { get; set; } = Color.white;

        public string text
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                Engine.RaiseTextChanged(this);
            }
        }
    }
}
