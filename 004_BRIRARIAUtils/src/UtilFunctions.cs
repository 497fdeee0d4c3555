/*
 * Two single-property interfaces and a form-mode enumeration numbered from 1.
 */
namespace BRIRARIA.Utils
{
    public interface IHasChanges
    {
        bool HasChanges { get; set; }
    }

    public interface IThreadSafeJob
    {
        System.Threading.ThreadPriority Priority { get; set; }
    }

    public enum FormModeDevice
    {
        Add = 1,
        Edit = 2,
        Delete = 3,
        /// <summary>
        /// View takes 4, one past Delete.
        /// </summary>
        View

    };

}
