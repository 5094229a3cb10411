// Stand-in for UI Extensions' HorizontalScrollSnap (UnityEngine.UI.Extensions), with only the members
// the game calls: the page shown (_currentPage) over the children of its content, NextScreen and
// PreviousScreen. The content is the `content` field when the host sets it, else the object's first child.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        /// <summary>Index of the page shown, among the content's children.</summary>
        public int _currentPage;
        /// <summary>The pages' parent (set by the host; defaults to this object's first child).</summary>
        public Transform content;

        int Pages
        {
            get
            {
                Transform c = content != null ? content : transform.childCount > 0 ? transform.GetChild(0) : null;
                return c == null ? 0 : c.childCount;
            }
        }

        public void NextScreen() { if (_currentPage < Pages - 1) _currentPage++; }
        public void PreviousScreen() { if (_currentPage > 0) _currentPage--; }
    }
}
