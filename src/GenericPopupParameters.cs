/*
 * Holds settings for a generic popup: layout name, texts, button labels, image, optional timeout,
 * a related task or game event, close and confirm callbacks and one extra value.
 */
using System;
using Lorrorio.Core;
using PRIDEREN.Model;

public class GenericPopupParameters
{
	public string Layout { get; set; }
	public string Title { get; set; }
	public string Desc { get; set; }
	public string Button0 { get; set; }
	public string Button1 { get; set; }
	public string Image { get; set; }
	public int? Timeout { get; set; }
	public CoreTask CoreTask { get; set; }
  public GameEvent GameEvent { get; set; }
	public Action OnClose { get; set; }
	public Action OnConfirm { get; set; }
	public object ExtraParameter { get; set; }
}
