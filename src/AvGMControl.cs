/*
 * Hosts the map WebBrowser inside a user control that can sit in a SplitContainer panel or float
 * in its own top-level window. The dock button moves the control into a shell form, created on
 * first use, and collapses the panel it left. Closing that form is intercepted to move the control
 * back and expand the panel, while the form is kept hidden for the next undock. Show and Hide act
 * on whichever place holds the control, and each state change is reported through
 * DockUndockCallback with the new docked flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IXRIMEX
{
    public partial class AvGMControl : UserControl
    {
        /// <summary>
        /// Receives the control and the new docked state: true after returning to the panel, false
        /// after floating.
        /// </summary>
        public delegate void DockUndockHandler(object sender, bool dockItNow);
        private DockUndockHandler dockUndockCallback;

        public event DockUndockHandler DockUndockCallback
        {
            add { dockUndockCallback += value; }
            remove { dockUndockCallback -= value; }
        }

        /// <summary>
        /// The control returns here on redock. It is taken from Parent at load time unless
        /// DockParent sets it. When it is a SplitterPanel, the collapse code below casts its parent
        /// to SplitContainer.
        /// </summary>
        private Control dockParent;

        /// <summary>
        /// Starts docked, so the first button click undocks.
        /// </summary>
        bool isDocked = true;
        Form shellForm;
        bool closeForce;

        /// <summary>
        /// Passed as the first argument to every Lang.LocStr call in this class.
        /// </summary>
        static Type cls = typeof(AvGMControl);

        public AvGMControl()
        {
            InitializeComponent();

            shellForm = null;
            closeForce = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (dockParent == null)
                dockParent = this.Parent;
        }

        public WebBrowser GmControl
        {
            get { return this.avGoogleMaps; }
        }

        public void DockParent(Control dp)
        {
            this.dockParent = dp;
        }

        /// <summary>
        /// When docked inside a SplitterPanel, showing means expanding whichever of the container's
        /// two panels holds the control; a docked control in any other parent is left unchanged.
        /// </summary>
        public void Show()
        {
            if (this.IsDocked)
            {
                if (dockParent is SplitterPanel)
                {
                    SplitterPanel sp1 = (SplitterPanel)dockParent;
                    SplitContainer sc = (SplitContainer)dockParent.Parent;

                    if (sp1 == sc.Panel1)
                        sc.Panel1Collapsed = false;
                    else
                        sc.Panel2Collapsed = false;
                }
            }
            else
                this.shellForm.Show();
        }
        /// <summary>
        /// Mirror of Show: collapses the holding panel when docked, or hides the shell form when
        /// floating.
        /// </summary>
        public void Hide()
        {
            if (this.IsDocked)
            {
                if (dockParent is SplitterPanel)
                {
                    SplitterPanel sp1 = (SplitterPanel)dockParent;
                    SplitContainer sc = (SplitContainer)dockParent.Parent;

                    if (sp1 == sc.Panel1)
                        sc.Panel1Collapsed = true;
                    else
                        sc.Panel2Collapsed = true;
                }
            }
            else
                this.shellForm.Hide();
        }

        public bool IsDocked
        {
            get { return this.isDocked; }
            // Setting the flag also relabels the button with the action a click performs next:
            // Undock while docked, Dock while floating.
            set
            {
                this.isDocked = value;
                this.btnDockUndock.Text = this.isDocked ?
                    Lang.LocStr(cls, "Undock", "Undock") :
                    Lang.LocStr(cls, "Dock", "Dock");
            }
        }

        public string ButtonLabel
        {
            get { return this.btnDockUndock.Text; }
            set { this.btnDockUndock.Text = value; }
        }

        private void btnDockUndock_Click(object sender, EventArgs e)
        {
            // Perform the Dock / Undock
            if (this.IsDocked)
            {
                // Undock myself from parent
                if (dockParent is SplitterPanel)
                {
                    SplitterPanel sp1 = (SplitterPanel)dockParent;
                    SplitContainer sc = (SplitContainer)dockParent.Parent;

                    if (sp1 == sc.Panel1) sc.Panel1Collapsed = true;
                    else sc.Panel2Collapsed = true;
                }

                // Create a TopLevel form and add myself to it
                if (shellForm == null)
                {
                    // The shell form is created on the first undock only and then reused, because
                    // its closing handler cancels every normal close and merely hides it.
                    shellForm = new Form();
                    shellForm.Text = Lang.LocStr(cls, "Track on Google Maps", "Track on Google Maps");
                    shellForm.ShowIcon = false;
                    shellForm.FormClosing += new FormClosingEventHandler(TopFormClosing);
                }

                // Adding the control to the shell form removes it from the panel's Controls, since
                // a Windows Forms control has one parent at a time.
                shellForm.Controls.Add(this);
                shellForm.Show();

                // The flag changes only after the move, so the callback below reports the floating
                // state.
                this.IsDocked = false;

                // Notify
                if (dockUndockCallback != null) dockUndockCallback(this, isDocked);
            }
            else
            {
                // Close the shellform, which passes us back to the parent
                shellForm.Close();
            }
        }

        /// <summary>
        /// Setting the flag makes TopFormClosing return early, so this close is not cancelled and
        /// the control is not moved back into the panel.
        /// </summary>
        public void CloseForce()
        {
            closeForce = true;
            if (shellForm != null)
                shellForm.Close();
        }

        void TopFormClosing(object sender, FormClosingEventArgs e)
        {
            if (closeForce) return;

            // The close is cancelled below, so hiding the form is what takes the floating window
            // off the screen before the control leaves it.
            Form frm = (Form)sender;

            // Remove myself from toplevel form
            frm.Visible = false;
            frm.Controls.Remove(this);

            // Return to the parent
            dockParent.Controls.Add(this);

            // Make visible
            if (dockParent is SplitterPanel)
            {
                SplitterPanel sp1 = (SplitterPanel)dockParent;
                SplitContainer sc = (SplitContainer)dockParent.Parent;

                if (sp1 == sc.Panel1) sc.Panel1Collapsed = false;
                else sc.Panel2Collapsed = false;
            }

            // Cancel this shellform closing...
            e.Cancel = true;

            // .. and mark after changing 'Dock' labels
            IsDocked = true;

            // Notify
            if (dockUndockCallback != null) dockUndockCallback(this, isDocked);
        }
    }
}
