using System;
using System.Windows.Controls;

namespace Common.Public.Interfaces
{
    /// <summary>
    /// A view model of a page that may hold child pages: it says whether the view may leave it,
    /// opens a child page and drops its unsaved changes.
    /// </summary>
    public interface IHaveChildPage
    {
        Tuple<bool, string, JumpPage> VerifyIsJump(bool isClearAllBindings = true);

        Action<UserControl> JumpChildPage { get; set; }

        void RevertChanges();
    }
}
