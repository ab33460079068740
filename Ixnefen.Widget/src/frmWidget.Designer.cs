using Ixnefen.Widget.UC;

namespace Ixnefen.Widget
{
    public partial class frmWidget
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWidget));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.위젯숨기기ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.항상위ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.홈페이지ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.즐겨찾기추가ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.자동실행ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.최근팝업보기ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.컨텐츠새로고침ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.종료ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.panTopDrag = new System.Windows.Forms.Panel();
            this.uc_FavAdd = new Ixnefen.Widget.UC.UcImageButton();
            this.ucImageButton1 = new Ixnefen.Widget.UC.UcImageButton();
            this.uc_GoHomepage = new Ixnefen.Widget.UC.UcImageButton();
            this.btnClose = new Ixnefen.Widget.UC.UcImageButton();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(19, 64);
            this.webBrowser1.Margin = new System.Windows.Forms.Padding(0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(269, 241);
            this.webBrowser1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.Color.White;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.위젯숨기기ToolStripMenuItem,
            this.항상위ToolStripMenuItem,
            this.홈페이지ToolStripMenuItem,
            this.즐겨찾기추가ToolStripMenuItem,
            this.자동실행ToolStripMenuItem,
            this.최근팝업보기ToolStripMenuItem,
            this.컨텐츠새로고침ToolStripMenuItem,
            this.종료ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStrip1.ShowCheckMargin = true;
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(165, 180);
            this.contextMenuStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.contextMenuStrip1_Paint);
            // 
            // 위젯숨기기ToolStripMenuItem
            // 
            this.위젯숨기기ToolStripMenuItem.Name = "위젯숨기기ToolStripMenuItem";
            this.위젯숨기기ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.위젯숨기기ToolStripMenuItem.Text = "위젯 숨기기";
            this.위젯숨기기ToolStripMenuItem.Click += new System.EventHandler(this.위젯숨기기ToolStripMenuItem_Click);
            // 
            // 항상위ToolStripMenuItem
            // 
            this.항상위ToolStripMenuItem.Name = "항상위ToolStripMenuItem";
            this.항상위ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.항상위ToolStripMenuItem.Text = "항상 위";
            this.항상위ToolStripMenuItem.Click += new System.EventHandler(this.항상위ToolStripMenuItem_Click);
            // 
            // 홈페이지ToolStripMenuItem
            // 
            this.홈페이지ToolStripMenuItem.Name = "홈페이지ToolStripMenuItem";
            this.홈페이지ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.홈페이지ToolStripMenuItem.Text = "홈페이지";
            this.홈페이지ToolStripMenuItem.Click += new System.EventHandler(this.홈페이지ToolStripMenuItem_Click);
            // 
            // 즐겨찾기추가ToolStripMenuItem
            // 
            this.즐겨찾기추가ToolStripMenuItem.Name = "즐겨찾기추가ToolStripMenuItem";
            this.즐겨찾기추가ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.즐겨찾기추가ToolStripMenuItem.Text = "즐겨찾기 추가";
            this.즐겨찾기추가ToolStripMenuItem.Click += new System.EventHandler(this.즐겨찾기추가ToolStripMenuItem_Click);
            // 
            // 자동실행ToolStripMenuItem
            // 
            this.자동실행ToolStripMenuItem.Name = "자동실행ToolStripMenuItem";
            this.자동실행ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.자동실행ToolStripMenuItem.Text = "자동실행";
            this.자동실행ToolStripMenuItem.Click += new System.EventHandler(this.자동실행ToolStripMenuItem_Click);
            // 
            // 최근팝업보기ToolStripMenuItem
            // 
            this.최근팝업보기ToolStripMenuItem.Name = "최근팝업보기ToolStripMenuItem";
            this.최근팝업보기ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.최근팝업보기ToolStripMenuItem.Text = "최근 팝업보기";
            this.최근팝업보기ToolStripMenuItem.Click += new System.EventHandler(this.최근팝업보기ToolStripMenuItem_Click);
            // 
            // 컨텐츠새로고침ToolStripMenuItem
            // 
            this.컨텐츠새로고침ToolStripMenuItem.Name = "컨텐츠새로고침ToolStripMenuItem";
            this.컨텐츠새로고침ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.컨텐츠새로고침ToolStripMenuItem.Text = "컨텐츠 새로고침";
            this.컨텐츠새로고침ToolStripMenuItem.Click += new System.EventHandler(this.컨텐츠새로고침ToolStripMenuItem_Click);
            // 
            // 종료ToolStripMenuItem
            // 
            this.종료ToolStripMenuItem.Name = "종료ToolStripMenuItem";
            this.종료ToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.종료ToolStripMenuItem.Text = "종료";
            this.종료ToolStripMenuItem.Click += new System.EventHandler(this.종료ToolStripMenuItem_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "홈플러스 위젯";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // panTopDrag
            // 
            this.panTopDrag.BackColor = System.Drawing.Color.Transparent;
            this.panTopDrag.Location = new System.Drawing.Point(19, 42);
            this.panTopDrag.Name = "panTopDrag";
            this.panTopDrag.Size = new System.Drawing.Size(271, 21);
            this.panTopDrag.TabIndex = 6;
            this.panTopDrag.MouseLeave += new System.EventHandler(this.panTopDrag_MouseLeave);
            this.panTopDrag.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panTopDrag_MouseMove);
            this.panTopDrag.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panTopDrag_MouseClick);
            this.panTopDrag.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panTopDrag_MouseDown);
            // 
            // uc_FavAdd
            // 
            this.uc_FavAdd.BackColor = System.Drawing.Color.Transparent;
            this.uc_FavAdd.ImageNormal = ((System.Drawing.Image)(resources.GetObject("uc_FavAdd.ImageNormal")));
            this.uc_FavAdd.ImageSelected = ((System.Drawing.Image)(resources.GetObject("uc_FavAdd.ImageSelected")));
            this.uc_FavAdd.Location = new System.Drawing.Point(273, 310);
            this.uc_FavAdd.Name = "uc_FavAdd";
            this.uc_FavAdd.Selected = false;
            this.uc_FavAdd.Size = new System.Drawing.Size(14, 14);
            this.uc_FavAdd.TabIndex = 8;
            this.uc_FavAdd.OnExecute += new Ixnefen.Widget.UC.UcImageButton.FormControlButtonEventHandler(this.uc_FavAdd_OnExecute);
            // 
            // ucImageButton1
            // 
            this.ucImageButton1.BackColor = System.Drawing.Color.Transparent;
            this.ucImageButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("ucImageButton1.ImageNormal")));
            this.ucImageButton1.ImageSelected = ((System.Drawing.Image)(resources.GetObject("ucImageButton1.ImageSelected")));
            this.ucImageButton1.Location = new System.Drawing.Point(1, 66);
            this.ucImageButton1.Name = "ucImageButton1";
            this.ucImageButton1.Selected = false;
            this.ucImageButton1.Size = new System.Drawing.Size(18, 49);
            this.ucImageButton1.TabIndex = 3;
            this.ucImageButton1.OnExecute += new Ixnefen.Widget.UC.UcImageButton.FormControlButtonEventHandler(this.ucImageButton1_OnExecute);
            // 
            // uc_GoHomepage
            // 
            this.uc_GoHomepage.BackColor = System.Drawing.Color.Transparent;
            this.uc_GoHomepage.ImageNormal = ((System.Drawing.Image)(resources.GetObject("uc_GoHomepage.ImageNormal")));
            this.uc_GoHomepage.ImageSelected = ((System.Drawing.Image)(resources.GetObject("uc_GoHomepage.ImageSelected")));
            this.uc_GoHomepage.Location = new System.Drawing.Point(75, 312);
            this.uc_GoHomepage.Name = "uc_GoHomepage";
            this.uc_GoHomepage.Selected = false;
            this.uc_GoHomepage.Size = new System.Drawing.Size(147, 10);
            this.uc_GoHomepage.TabIndex = 7;
            this.uc_GoHomepage.OnExecute += new Ixnefen.Widget.UC.UcImageButton.FormControlButtonEventHandler(this.uc_GoHomepage_OnExecute);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.ImageNormal = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageNormal")));
            this.btnClose.ImageSelected = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageSelected")));
            this.btnClose.Location = new System.Drawing.Point(275, 17);
            this.btnClose.Name = "btnClose";
            this.btnClose.Selected = false;
            this.btnClose.Size = new System.Drawing.Size(16, 16);
            this.btnClose.TabIndex = 1;
            this.btnClose.OnExecute += new Ixnefen.Widget.UC.UcImageButton.FormControlButtonEventHandler(this.btnClose_OnExecute);
            // 
            // frmWidget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(297, 333);
            this.Controls.Add(this.uc_FavAdd);
            this.Controls.Add(this.ucImageButton1);
            this.Controls.Add(this.uc_GoHomepage);
            this.Controls.Add(this.panTopDrag);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.webBrowser1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWidget";
            this.Text = "홈플러스 스토리";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(0)))), ((int)(((byte)(252)))));
            this.Load += new System.EventHandler(this.frmWidget_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmWidget_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.WebBrowser webBrowser1;
        private UcImageButton btnClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private UcImageButton ucImageButton1;
        private System.Windows.Forms.ToolStripMenuItem 홈페이지ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 항상위ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 위젯숨기기ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 자동실행ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 종료ToolStripMenuItem;
        private System.Windows.Forms.Panel panTopDrag;
        private System.Windows.Forms.ToolStripMenuItem 즐겨찾기추가ToolStripMenuItem;
        private UcImageButton uc_GoHomepage;
        private UcImageButton uc_FavAdd;
        private System.Windows.Forms.ToolStripMenuItem 최근팝업보기ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 컨텐츠새로고침ToolStripMenuItem;
    }
}
