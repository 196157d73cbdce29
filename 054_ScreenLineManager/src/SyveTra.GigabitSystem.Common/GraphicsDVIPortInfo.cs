namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The input picture (graphics output) the sending cards take the screens from.</summary>
    public class GraphicsDVIPortInfo
    {
        public ushort GraphicsWidth { get; set; }

        public ushort GraphicsHeight { get; set; }
    }
}
