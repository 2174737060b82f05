using System;
using System.Collections.Generic;
using System.Drawing;

namespace Tirescan.Forms;

public delegate void PictureEventHandler(object sender, PictureEventArgs e);

/// <summary>
/// A picture added to, deleted from or double-clicked in a <see cref="PicturePresenter"/>. When
/// the event carries the presenter's list, a handler may hand back a replacement list.
/// </summary>
public class PictureEventArgs : EventArgs
{
  private IEnumerable<Image>? _pictureList;

  public Image Picture { get; }

  public string? FilePath { get; set; }

  public bool CanEditPictureList { get; }

  public bool PictureListChanged { get; private set; }

  public IEnumerable<Image>? PictureList
  {
    get => _pictureList;
    set
    {
      _pictureList = value;
      PictureListChanged = true;
    }
  }

  public PictureEventArgs(Image picture)
  {
    Picture = picture;
  }

  public PictureEventArgs(Image picture, IEnumerable<Image> pictureList) : this(picture)
  {
    _pictureList = pictureList;
    CanEditPictureList = true;
  }
}
