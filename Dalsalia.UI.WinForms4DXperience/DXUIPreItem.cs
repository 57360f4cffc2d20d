/*
 * Holds one named color scheme: four shades from darkest to lightest plus two read-only colors,
 * all fixed at construction. The constructor builds a Pen and a SolidBrush once for each of the
 * four shades. Every read returns those same instances, so all callers share them. The read-only
 * colors get no pen or brush.
 */
using System.Drawing;

namespace Dalsalia.UI.WinForms4DXperience {
	public class DXUIPreItem {
		#region 基本属性      

		/// <summary>
		/// Stored as given; the class does not check it for null or uniqueness.
		/// </summary>
		private string mKey;
		public string Key {
			get { return mKey; }
		}

		private Color mColor4DarkDarkDark;
		public Color Color4DarkDarkDark {
			get { return mColor4DarkDarkDark; }
		}

		private Color mColor4DarkDark;
		public Color Color4DarkDark {
			get { return mColor4DarkDark; }
		}

		private Color mColor4Dark;
		public Color Color4Dark {
			get { return mColor4Dark; }
		}

		private Color mColor4Light;
		public Color Color4Light {
			get { return mColor4Light; }
		}

		private Color mColor4ReadOnly;
		public Color Color4ReadOnly {
			get { return mColor4ReadOnly; }
		}

		private Color mColor4ReadOnlyLight;
		public Color Color4ReadOnlyLight {
			get { return mColor4ReadOnlyLight; }
		}

		#endregion //基本属性
		#region 拓展属性

		/// <summary>
		/// A pen built from a color alone is one unit wide.
		/// </summary>
		private System.Drawing.Pen mPen4DarkDarkDark;
		public System.Drawing.Pen Pen4DarkDarkDark {
			get { return mPen4DarkDarkDark; }
		}

		private System.Drawing.Pen mPen4DarkDark;
		public System.Drawing.Pen Pen4DarkDark {
			get { return mPen4DarkDark; }
		}

		private System.Drawing.Pen mPen4Dark;
		public System.Drawing.Pen Pen4Dark {
			get { return mPen4Dark; }
		}

		private System.Drawing.Pen mPen4Light;
		public System.Drawing.Pen Pen4Light {
			get { return mPen4Light; }
		}

		private System.Drawing.SolidBrush mBrush4DarkDarkDark;
		public System.Drawing.SolidBrush Brush4DarkDarkDark {
			get { return mBrush4DarkDarkDark; }
		}

		private System.Drawing.SolidBrush mBrush4DarkDark;
		public System.Drawing.SolidBrush Brush4DarkDark {
			get { return mBrush4DarkDark; }
		}

		private System.Drawing.SolidBrush mBrush4Dark;
		public System.Drawing.SolidBrush Brush4Dark {
			get { return mBrush4Dark; }
		}

		private System.Drawing.SolidBrush mBrush4Light;
		public System.Drawing.SolidBrush Brush4Light {
			get { return mBrush4Light; }
		}

		#endregion //拓展属性

		/// <summary>
		/// Arguments run from darkest to lightest, then readOnly and readOnlyLight. Passing them in
		/// another order swaps the shades without any error.
		/// </summary>
		public DXUIPreItem(string key,
			System.Drawing.Color darkdarkdark, System.Drawing.Color darkdark, System.Drawing.Color dark, System.Drawing.Color light,
			System.Drawing.Color readOnly, System.Drawing.Color readOnlyLight) {
			this.mKey = key;
			this.mColor4DarkDarkDark = darkdarkdark;
			this.mColor4DarkDark = darkdark;
			this.mColor4Dark = dark;
			this.mColor4Light = light;
			this.mColor4ReadOnly = readOnly;
			this.mColor4ReadOnlyLight = readOnlyLight;

			// The class has no Dispose, so these GDI objects live as long as the item. Because the
			// instances are shared, a caller that disposes one breaks every other user of it.
			this.mPen4DarkDarkDark = new System.Drawing.Pen(darkdarkdark);
			this.mPen4DarkDark = new System.Drawing.Pen(darkdark);
			this.mPen4Dark = new System.Drawing.Pen(dark);
			this.mPen4Light = new System.Drawing.Pen(light);

			this.mBrush4DarkDarkDark = new System.Drawing.SolidBrush(darkdarkdark);
			this.mBrush4DarkDark = new System.Drawing.SolidBrush(darkdark);
			this.mBrush4Dark = new System.Drawing.SolidBrush(dark);
			this.mBrush4Light = new System.Drawing.SolidBrush(light);
		}
	}
}
