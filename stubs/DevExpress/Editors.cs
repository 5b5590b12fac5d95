// Stand-in for DevExpress WinForms editors (DevExpress.XtraEditors and its Controls/Repository
// namespaces): each editor is its plain WinForms counterpart with the few extra members this
// project sets.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public enum FormatCondition { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        private readonly Action changed;

        internal TextOptions(Action changed) { this.changed = changed; }

        private HorzAlignment hAlignment;
        public HorzAlignment HAlignment { get => hAlignment; set { hAlignment = value; changed?.Invoke(); } }
    }

    /// <summary>Look of a control or of a grid row; setting a value applies it to the owner.</summary>
    public class AppearanceObject
    {
        private readonly Action changed;
        private Font font;
        private Color backColor, backColor2;

        public AppearanceObject() : this(null) { }

        internal AppearanceObject(Action changed)
        {
            this.changed = changed;
            TextOptions = new TextOptions(changed);
        }

        public Font Font { get => font; set { font = value; changed?.Invoke(); } }
        public Color BackColor { get => backColor; set { backColor = value; changed?.Invoke(); } }
        /// <summary>End colour of a gradient; the stand-in paints the plain BackColor.</summary>
        public Color BackColor2 { get => backColor2; set { backColor2 = value; changed?.Invoke(); } }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; }
    }

    public class FormIconOptions
    {
        private readonly Form form;

        internal FormIconOptions(Form form) { this.form = form; }

        public Icon Icon { get => form.Icon; set { if (value != null) form.Icon = value; } }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = false;
            Appearance = new AppearanceObject(ApplyAppearance);
        }

        public AppearanceObject Appearance { get; }
        public LabelAutoSizeMode AutoSizeMode { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public LayoutControl StyleController { get; set; }

        /// <summary>Draws the text even when the label is lower than a line of it (the font here may be
        /// larger than the designed one), centred vertically and aligned as TextAlign says.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var horizontal = TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.BottomRight ? StringAlignment.Far
                : TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.BottomCenter ? StringAlignment.Center : StringAlignment.Near;
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = horizontal, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
        }

        /// <summary>
        /// Only the appearance's Font and horizontal alignment reach the label in this stub; a
        /// BackColor or BackColor2 set on Appearance is stored but never painted, unlike
        /// DevExpress, where the label draws its appearance background.
        /// </summary>
        private void ApplyAppearance()
        {
            if (Appearance.Font != null) Font = Appearance.Font;
            switch (Appearance.TextOptions.HAlignment)
            {
                case HorzAlignment.Center: TextAlign = ContentAlignment.MiddleCenter; break;
                case HorzAlignment.Far: TextAlign = ContentAlignment.MiddleRight; break;
                default: TextAlign = ContentAlignment.MiddleLeft; break;
            }
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { BorderStyle = BorderStyle.FixedSingle; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SimpleButton : Button
    {
        public LayoutControl StyleController { get; set; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new TextEditProperties(this); }

        public TextEditProperties Properties { get; }

        public class TextEditProperties
        {
            protected readonly TextBox owner;

            internal TextEditProperties(TextBox owner) { this.owner = owner; }

            public bool ReadOnly { get => owner.ReadOnly; set => owner.ReadOnly = value; }
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
            Properties = new MemoEditProperties(this);
        }

        public new MemoEditProperties Properties { get; }

        public class MemoEditProperties : TextEditProperties
        {
            internal MemoEditProperties(TextBox owner) : base(owner) { }

            public ScrollBars ScrollBars { get => owner.ScrollBars; set => owner.ScrollBars = value; }
            public bool WordWrap { get => owner.WordWrap; set => owner.WordWrap = value; }
        }
    }

    public class CheckEdit : CheckBox
    {
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            // The DropDownList style lets the user only pick an item; the DevExpress ComboBoxEdit
            // by default also accepts typed text.
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new ComboBoxProperties(this);
        }

        public ComboBoxProperties Properties { get; }

        public class ComboBoxProperties
        {
            private readonly ComboBox owner;

            internal ComboBoxProperties(ComboBox owner) { this.owner = owner; }

            public ObjectCollection Items => owner.Items;
        }
    }

    /// <summary>A rule's condition: cells whose value compares with Value1 as Condition says get the
    /// look named by PredefinedName (e.g. "Red Fill").</summary>
    public class FormatConditionRuleValue
    {
        public FormatCondition Condition { get; set; }
        public string PredefinedName { get; set; }
        public object Value1 { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Plus, Minus, Delete, OK, Search, Clear }

    public enum CheckStyles { Standard, Radio, UserDefined }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        internal ButtonPredefines Kind { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an in-place editor of grid cells.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class CheckEditImageOptions
    {
        public Image ImageChecked { get; set; }
        public Image ImageUnchecked { get; set; }
        public Image ImageGrayed { get; set; }
    }

    /// <summary>A check box in a cell; with CheckStyle UserDefined it shows ImageChecked/ImageUnchecked.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public CheckStyles CheckStyle { get; set; }
        public CheckEditImageOptions ImageOptions { get; } = new CheckEditImageOptions();
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItem
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
    }
}
