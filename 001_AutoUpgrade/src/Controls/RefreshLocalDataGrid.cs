namespace AutoUpgrade.Controls
{
    /// <summary>
    /// 刷新本地固件列表
    /// </summary>
    public delegate void RefreshLocalDataGrid();
}
