using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CloudConfigManager
{
    public class CustomMenuStrip : ContextMenuStrip
    {
        private Color _themeColor = Color.LightSteelBlue;
        private System.ComponentModel.IContainer components = null;

        public CustomMenuStrip()
        {
            this.InitializeComponent();
            this.Renderer = new CustomProfessionalRenderer(_themeColor);
        }

        /// <summary>
        /// 主题颜色
        /// </summary>
        public Color ThemeColor
        {
            get { return _themeColor; }
            set
            {
                _themeColor = value;
                this.Renderer = new CustomProfessionalRenderer(_themeColor);
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
