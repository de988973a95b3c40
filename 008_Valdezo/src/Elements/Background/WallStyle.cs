/*
 * Keeps five on/off wall flags (Left, Right, Top, Bottom, Back) in the inherited values store.
 * Each property reads or writes its own key and then calls OnValueChanged, and All combines the
 * five flags into one value.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Valdezo.Glib.Styles;

namespace Valdezo.Elements.Background
{
    public class WallStyle : BooleanCheckBoxs
    {
		public WallStyle()
        {
            this.InitValue();
        }

        /// <summary>
        /// Seeds every key that the properties cast from. The seeded values match each property's
        /// DefaultValue attribute, so a designer treats an untouched style as unchanged.
        /// </summary>
        public void InitValue()
        {
            this.values.Add ("Left", true);
            this.values.Add ("Right", false);
            this.values.Add ("Top", false);
            this.values.Add ("Bottom", true);
            this.values.Add ("Back", true);
        }

		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public bool All
		{
			// True only when every wall is on. With the seeded defaults Right and Top are false,
			// so a new style reports false.
			get {return (bool)values["Left"] && (bool)values["Right"] && (bool) values["Top"] && 
				(bool) values["Bottom"] && (bool) values["Back"]; }
		}

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Left
		{
			get { return (bool) values["Left"];}
			set { values["Left"] = value; this.OnValueChanged ();}
		}

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Right
		{
			get { return (bool) values["Right"];}
			set { values["Right"] = value; this.OnValueChanged ();}
		}

		[DefaultValue(false), NotifyParentProperty(true)]
		public bool Top
		{
			get { return (bool) values["Top"];}
			set { values["Top"] = value; this.OnValueChanged ();}
		}

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Bottom
		{
			get { return (bool) values["Bottom"];}
			set { values["Bottom"] = value; this.OnValueChanged ();}
		}

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Back 
		{
			get { return (bool) values["Back"];}
			set { values["Back"] = value; this.OnValueChanged ();}
		}	
    }
}
