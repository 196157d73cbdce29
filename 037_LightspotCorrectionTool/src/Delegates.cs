using SyveTra.GigabitSystem.UI;

namespace LightspotCorrectionTool
{
    /// <summary>The user confirmed (true) or dropped (false) a drawn selection.</summary>
    public delegate void AffirmEvent(bool isAffirm);

    public delegate void ShowProcessTextDelegate(string processText, bool isShowCancelBtn);

    public delegate void NoParasDelegate();

    public delegate void RefreshProcessTextDelegate(string processText);

    public delegate void Uploader_CoefUploadCompletedDele(object sender, CoefUploadCompletedEventArgs e);
}
