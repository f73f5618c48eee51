// Stand-in for Unity's engine: UnityEngine.Component.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform => gameObject.transform;

        internal virtual void Attach(GameObject go) { gameObject = go; }

        internal override string GetName() => gameObject != null ? gameObject.name : base.GetName();
        internal override void SetName(string value)
        {
            if (gameObject != null) gameObject.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }
}
