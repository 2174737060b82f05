/*
 * Draws four tire images over a zoomed car picture. Each tire sits at fractional coordinates, with
 * its axis number picking the vertical fraction and its side the horizontal one, scaled by the
 * control size at paint time. Setting SelectedTire directly, by index, or by axis and side clears
 * Selected on every other tire and sets it on the new one. A tire's Selected value switches its
 * image between the normal and the selected picture.
 */
using LANNELIO;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Tirescan.Forms;

public class PkwImageControl : Control
{
	private Tire _selectedTire;
	private IContainer components;

	public Tire SelectedTire
	{
		get => _selectedTire;
		set
		{
			// Assigning the tire that is already selected does nothing, not even a repaint.
			if (value != _selectedTire)
			{
				_selectedTire = value;
				foreach (Tire t in Tires)
				{
					if (t != value)
					{
						if (t.Selected)
						{
							t.Selected = false;
						}
					}
				}
				if (value != null)
				{
					_selectedTire.Selected = true;
				}

				Invalidate();
			}
		}
	}

	public int SelectedTireIndex
	{
		get
		{
			for (int i = 0; i < Tires.Length; i++)
			{
				if (Tires[i] == SelectedTire)
				{
					return i;
				}
			}
			// -1 means nothing is selected.
			return -1;
		}
		set
		{
			// Any index outside 0..Tires.Length-1 clears the selection.
			if (value > -1 && value < Tires.Length)
			{
				SelectedTire = Tires[value];
			}
			else
			{
				SelectedTire = null;
			}
		}
	}

	public Tire[] Tires { get; protected set; } = new Tire[]
	{
		new(1, ESide.left),
		new(1, ESide.right),

		new(2, ESide.left),
		new(2, ESide.right)
	};

	private Dictionary<int, float> axisLocations = new();
	private Dictionary<ESide, float> sidePosLocations = new();

	public PkwImageControl()
	{
		InitializeComponent();
		Width = 87;
		Height = 195;
		axisLocations.Add(1, 0.21f);
		axisLocations.Add(2, 0.8f);
		sidePosLocations.Add(ESide.left, 0.07f);
		sidePosLocations.Add(ESide.right, 0.93f);
		BackgroundImage = Properties.Resources.PKW;
		BackgroundImageLayout = ImageLayout.Zoom;
	}

	/// <summary>
	/// When no tire matches, the current selection stays as it is.
	/// </summary>
	public void SelectTire(int axis, ESide axisPos)
	{
		foreach (Tire t in Tires)
		{
			if (t.Axis == axis && t.AxisPos == axisPos)
			{
				SelectedTire = t;
				return;
			}
		}
	}

	protected PointF GetTirePosition(int axis, ESide axisPos)
	{
		// An unknown side or axis gives PointF.Empty, which draws the tire at the top-left corner.
		if(!sidePosLocations.TryGetValue(axisPos, out float x))
		{
			return PointF.Empty;
		}
		if(!axisLocations.TryGetValue(axis, out float y))
		{
			return PointF.Empty;
		}
		return new PointF(x, y);
	}

	protected override void OnPaint(PaintEventArgs pe)
	{
		foreach (Tire t in Tires)
		{
			PointF tireCoord = GetTirePosition(t.Axis, t.AxisPos);
			// Centres the image on the axis line; for example, axis 1 at Height 195 gives 0.21 *
			// 195 = 40.95, minus half the image height.
			Point p = new((int)Math.Round(tireCoord.X * Width), (int)Math.Round(tireCoord.Y * Height - (t.Image.Height / 2f)));
			if (t.AxisPos == ESide.right)
			{
				// Right tires end at their line instead of starting there: 0.93 * 87 rounds to 81,
				// minus the image width.
				p.X -= t.Image.Width;
			}
			pe.Graphics.DrawImage(t.Image, p);
		}
		// The base call comes after the tires, so Paint handlers draw on top of them.
		base.OnPaint(pe);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
	}
}

/// <summary>
/// One tire, given by axis number and side; its image follows Selected, and each change raises
/// PropertyChanged.
/// </summary>
public class Tire : INotifyPropertyChanged
{
	private Bitmap _image;
	private bool _selected;

	public int Axis { get; protected set; }
	public ESide AxisPos { get; protected set; }
	public Bitmap Image
	{
		get => _image;
		private set
		{
			if (value != _image)
			{
				_image = value;
				OnPropertyChanged();
			}
		}
	}
	public bool Selected
	{
		get => _selected;
		set
		{
			if (value != _selected)
			{
				_selected = value;
				UpdateImage();
				OnPropertyChanged();
			}
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	public Tire(int axis, ESide side)
	{
		Axis = axis;
		AxisPos = side;
		UpdateImage();
	}

	public void UpdateImage()
	{
		if (!Selected)
		{
			Image = Properties.Resources.Tire_normal;
		}
		else
		{
			Image = Properties.Resources.Tire_selected;
		}
	}

	public void OnPropertyChanged([CallerMemberName] string propertyName = "")
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
