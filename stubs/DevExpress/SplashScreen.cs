// Stand-in for DevExpress's splash screens (XtraSplashScreen), built on Windows Forms: ShowForm
// shows a real wait form, whose description SetWaitFormDescription changes, until CloseForm.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    /// <summary>A small window with a caption and a description.</summary>
    public class WaitForm : Form
    {
        readonly Label description = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 80);
            ShowInTaskbar = false;
            Text = "Espere por favor";
            Controls.Add(description);
        }

        public virtual void SetDescription(string text)
        {
            description.Text = text;
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager
    {
        static SplashScreenManager current;
        readonly DevExpress.XtraWaitForm.WaitForm form;

        SplashScreenManager(DevExpress.XtraWaitForm.WaitForm form) { this.form = form; }

        /// <summary>The manager of the open wait form, or null.</summary>
        public static SplashScreenManager Default { get { return current; } }

        /// <summary>
        /// parentForm, useFadeIn and useFadeOut are ignored in this stub, unlike DevExpress, which
        /// uses the parent form to place the splash form and the two flags for fade animation. The
        /// form also opens on the caller's thread and is painted through Application.DoEvents,
        /// where DevExpress runs it on a thread of its own.
        /// </summary>
        public static void ShowForm(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (current != null)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("The splash form has already been opened.");
                return;
            }
            current = new SplashScreenManager((DevExpress.XtraWaitForm.WaitForm)Activator.CreateInstance(splashFormType));
            current.ShowWaitForm();
        }

        public static void CloseForm()
        {
            if (current == null) return;
            current.form.Close();
            Application.DoEvents();
            current = null;
        }

        public bool IsSplashFormVisible { get { return form.Visible; } }

        public void ShowWaitForm()
        {
            form.Show();
            Application.DoEvents();
        }

        public void CloseWaitForm()
        {
            form.Hide();
            Application.DoEvents();
        }

        public void SetWaitFormDescription(string text)
        {
            form.SetDescription(text);
            Application.DoEvents();
        }
    }
}
