/*
 * Builds and caches the remote control's content pages, one instance per ContentPageKind. A
 * requested category is first mapped to a page kind. The page for that kind is created on first
 * use, has Create called on it, and is reused on every later request. InitContentPage can build
 * the four known pages ahead of time, and Clear calls Destroy on every cached page.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Commons.Views;

namespace VirtualRemoteControl.TizenTV.ContentPages;

public class ContentPageFactory
{
	private IServiceManager _svcMgr;
	private ILogger _logger;

	/// <summary>
	/// Holds at most one page per kind. A page is added only after its Create call, so every stored
	/// page is already built.
	/// </summary>
	private Dictionary<ContentPageKind, IContentPage> _pageCache = new Dictionary<ContentPageKind, IContentPage>();

	public ContentPageFactory(IServiceManager svcMgr)
	{
		_svcMgr = svcMgr;
		_logger = _svcMgr.Logger;
	}

	/// <summary>
	/// Pre-builds the four known pages and skips kinds already cached, so a second call, or a call
	/// after GetContentPage has cached one of them, creates nothing new.
	/// </summary>
	public void InitContentPage()
	{
		_logger.TraceBegin();

		if (!_pageCache.ContainsKey(ContentPageKind.MainPads))
		{
			IContentPage page = CreateContentPage(ContentPageKind.MainPads);
			_pageCache.Add(ContentPageKind.MainPads, page);
		}

		if (!_pageCache.ContainsKey(ContentPageKind.NumericPadSolo))
		{
			IContentPage page = CreateContentPage(ContentPageKind.NumericPadSolo);
			_pageCache.Add(ContentPageKind.NumericPadSolo, page);
		}

		if (!_pageCache.ContainsKey(ContentPageKind.ColorPadSolo))
		{
			IContentPage page = CreateContentPage(ContentPageKind.ColorPadSolo);
			_pageCache.Add(ContentPageKind.ColorPadSolo, page);
		}

		if (!_pageCache.ContainsKey(ContentPageKind.PlaybackPad))
		{
			IContentPage page = CreateContentPage(ContentPageKind.PlaybackPad);
			_pageCache.Add(ContentPageKind.PlaybackPad, page);
		}

		_logger.TraceEnd();
	}

	public IContentPage GetContentPage(CategoryKind category, LayoutKind layout)
	{
		_logger.TraceBegin();

		ContentPageKind pageKind = GetContentPageKind(category);

		// An unknown category maps to ContentPageKind.None, which gets a MainPads page cached
		// under the Unknown key, separate from the real MainPads entry.
		if (!_pageCache.ContainsKey(pageKind))
		{
			IContentPage page = CreateContentPage(pageKind);
			_pageCache.Add(pageKind, page);
		}

		IContentPage findContentPage = _pageCache[pageKind];

		_logger.TraceEnd();

		return findContentPage;
	}

	public void Clear()
	{
		foreach (var page in _pageCache)
		{
			page.Value.Destroy();
		}
	}

	/// <summary>
	/// Builds the page object for a kind and calls Create before returning it. A kind without its
	/// own case, such as None, is logged as an error and still gets a MainPads page, so a page
	/// object is returned for every kind.
	/// </summary>
	private IContentPage CreateContentPage(ContentPageKind pageKind)
	{
		IContentPage page;
		switch (pageKind)
		{
			case ContentPageKind.MainPads:
				page = new MainPadsContentPage(_svcMgr);
				break;

			case ContentPageKind.NumericPadSolo:
				page = new NumericPadSoloContentPage(_svcMgr);
				break;

			case ContentPageKind.ColorPadSolo:
				page = new ColorPadSoloContentPage(_svcMgr);
				break;

			case ContentPageKind.PlaybackPad:
				page = new PlaybackPadContentPage(_svcMgr);
				break;

			default:
				_logger.Error($"unknown {pageKind}");
				page = new MainPadsContentPage(_svcMgr);
				break;
		}

		page.Create();

		return page;
	}

	/// <summary>
	/// NumericPad, OptionPadWithColor and OptionPadWithoutColor all share the main pads page.
	/// </summary>
	private ContentPageKind GetContentPageKind(CategoryKind category)
	{
		switch (category)
		{
			case CategoryKind.NumericPad:
			case CategoryKind.OptionPadWithColor:
			case CategoryKind.OptionPadWithoutColor:
				return ContentPageKind.MainPads;
			
			case CategoryKind.ColorPadSolo:
				return ContentPageKind.ColorPadSolo;

			case CategoryKind.PlaybackPad:
				return ContentPageKind.PlaybackPad;

			case CategoryKind.NumericPadSolo:
				return ContentPageKind.NumericPadSolo;
			
			default:
				_logger.Error($"unknown {category}");
				return ContentPageKind.None;
		}
	}
}
