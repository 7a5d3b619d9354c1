using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Mibelix.Banco.Wizard
{
    /// <summary>
    /// Wizard control: the step names on the left, the current page in the middle, the buttons
    /// Zurück, Weiter, Fertig stellen and Schließen below. The host adds the pages in their order;
    /// the page list may change while a page's Plausi or OnLoad runs.
    /// </summary>
    public partial class MibelixWizard : UserControl
    {
        /// <summary>
        /// Button numbers for EnableButton.
        /// </summary>
        public enum Buttons
        {
            Back = 0,
            Forward = 1,
            Finish = 2,
            Close = 3
        }

        public event EventHandler BtnBackClicked;
        public event EventHandler BtnForwardClicked;
        public event EventHandler BtnCloseClicked;
        public event EventHandler BtnFinishClicked;

        private const string DefaultForward = "_Weiter >>";

        private readonly WizardPages<MibelixWizardPage> mPages = new WizardPages<MibelixWizardPage>();

        /// <summary>
        /// Page whose content currently sits in ccPage.
        /// </summary>
        private MibelixWizardPage mShown;

        public MibelixWizard()
        {
            InitializeComponent();
        }

        #region Seiten

        /// <summary>
        /// name is the step title and the key for the by-name calls; forwardCaption labels the
        /// Forward button on this page (empty: "Weiter >>"). The first page is shown at once,
        /// without OnLoad.
        /// </summary>
        public void AddPage(string name, MibelixWizardPage page, string forwardCaption = "")
        {
            mPages.Add(name, page, forwardCaption);
            Sync();
        }

        public void RemovePage(string name)
        {
            int i = mPages.IndexOf(name);
            if (i < 0) return;
            mPages.RemoveAt(i);
            Sync();
        }

        public void RemoveAllButFirstPage()
        {
            RemoveAllPagesAfter(0);
        }

        public void RemoveAllPagesAfter(int index)
        {
            mPages.RemoveAfter(index);
            Sync();
        }

        public void RemoveAllPagesAfter(string name)
        {
            int i = mPages.IndexOf(name);
            if (i >= 0) RemoveAllPagesAfter(i);
        }

        /// <summary>
        /// Gives the shown content back to its page, closes every page window and empties the list.
        /// </summary>
        public void CloseAllPages()
        {
            Display(null);
            for (int i = 0; i < mPages.Count; i++) mPages[i].Page.Close();
            mPages.Clear();
            SetButtons();
        }

        public int GetCurrentPage()
        {
            return mPages.Current;
        }

        public MibelixWizardPage GetPage()
        {
            WizardPages<MibelixWizardPage>.Entry e = mPages.CurrentEntry;
            return e == null ? null : e.Page;
        }

        public void ShowPage(int index)
        {
            if (index >= 0 && index < mPages.Count) Show(index);
        }

        public void ShowPage(string name)
        {
            ShowPage(mPages.IndexOf(name));
        }

        /// <summary>
        /// A disabled page is skipped by Forward and Back and greyed in the step list.
        /// </summary>
        public void Enable(int index, bool enabled)
        {
            mPages[index].Enabled = enabled;
            Sync();
        }

        /// <summary>
        /// A hidden or collapsed page is skipped by Forward and Back and left out of the step list.
        /// </summary>
        public void Visible(int index, Visibility visibility)
        {
            mPages[index].Visible = visibility == Visibility.Visible;
            Sync();
        }

        public void Visible(string name, Visibility visibility)
        {
            int i = mPages.IndexOf(name);
            if (i >= 0) Visible(i, visibility);
        }

        public void ChangeNextName(int index, string caption)
        {
            mPages[index].Caption = caption;
            Sync();
        }

        #endregion

        #region Tasten

        public void EnableButton(int button, bool enabled)
        {
            Button[] b = { btnBack, btnForward, btnFinish, btnClose };
            b[button].IsEnabled = enabled;
        }

        /// <summary>
        /// Forward: the current page's Plausi decides; then the next visible, enabled page is
        /// shown (after the last one the first again), its OnLoad runs and BtnForwardClicked is raised.
        /// </summary>
        public void WeiterClick()
        {
            MibelixWizardPage page = GetPage();
            if (page == null || !page.Plausi()) return;
            int i = mPages.ForwardTarget();
            if (i < 0) return;
            Show(i);
            if (BtnForwardClicked != null) BtnForwardClicked(this, EventArgs.Empty);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            int i = mPages.Previous(mPages.Current);
            if (i < 0) return;
            Show(i);
            if (BtnBackClicked != null) BtnBackClicked(this, EventArgs.Empty);
        }

        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            WeiterClick();
        }

        /// <summary>
        /// Finish, shown on the last page, also asks the page's Plausi first.
        /// </summary>
        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            MibelixWizardPage page = GetPage();
            if (page != null && !page.Plausi()) return;
            if (BtnFinishClicked != null) BtnFinishClicked(this, EventArgs.Empty);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (BtnCloseClicked != null) BtnCloseClicked(this, EventArgs.Empty);
        }

        #endregion

        #region Anzeige

        /// <summary>
        /// Shows the page at index: buttons and caption first, then the page's OnLoad.
        /// </summary>
        private void Show(int index)
        {
            mPages.Current = index;
            MibelixWizardPage page = mPages[index].Page;
            Display(page);
            btnForward.IsEnabled = true;
            SetButtons();
            page.OnLoad();
        }

        /// <summary>
        /// After a change of the page list: if the current page is another one now, it is shown
        /// (without OnLoad); the buttons and the step list follow the list.
        /// </summary>
        private void Sync()
        {
            MibelixWizardPage page = GetPage();
            if (page != mShown) Display(page);
            SetButtons();
        }

        /// <summary>
        /// Moves the content of the page shown back into it and the content of page into the wizard.
        /// </summary>
        private void Display(MibelixWizardPage page)
        {
            if (mShown != null)
            {
                object content = ccPage.Content;
                ccPage.Content = null;
                mShown.Content = content;
            }
            mShown = page;
            if (page != null)
            {
                object content = page.Content;
                page.Content = null;
                ccPage.Content = content;
            }
        }

        private void SetButtons()
        {
            WizardPages<MibelixWizardPage>.Entry current = mPages.CurrentEntry;
            btnBack.IsEnabled = mPages.Previous(mPages.Current) >= 0;
            btnForward.Content = current == null || string.IsNullOrEmpty(current.Caption) ? DefaultForward : current.Caption;
            btnFinish.Visibility = mPages.IsLast ? Visibility.Visible : Visibility.Collapsed;

            spSteps.Children.Clear();
            for (int i = 0; i < mPages.Count; i++)
            {
                if (!mPages[i].Visible) continue;
                TextBlock t = new TextBlock();
                t.Text = mPages[i].Name;
                t.Margin = new Thickness(10, 5, 10, 5);
                if (!mPages[i].Enabled) t.Foreground = Brushes.Gray;
                if (i == mPages.Current) t.FontWeight = FontWeights.Bold;
                spSteps.Children.Add(t);
            }
        }

        #endregion
    }
}
