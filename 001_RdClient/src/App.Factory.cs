/*
 * Holds the workspace's five pluggable factories, each created with a built-in default on its
 * first Get and replaceable through its Set method. Each setter asks the owning WorkspacePanel for
 * a collection (djh, djn or dix) and throws InvalidOperationException when that collection is not
 * empty. Replacements therefore have to happen before the workspace holds any items. The registry
 * is bound to one workspace at construction and never switches to another. Changing the provider
 * factory also calls the workspace's cjy.
 */
using System;
using System.Drawing;
using DockPosition = WeifenLuo.WinFormsUI.Docking.DockState;
using gm = WeifenLuo.WinFormsUI.Docking.AutoHideStripBase;
using gp = WeifenLuo.WinFormsUI.Docking.DockPaneCaptionBase;
using hn = WeifenLuo.WinFormsUI.Docking.DockAlignment;

internal sealed partial class FactoryRegistry
{
	public interface IProviderFactory
	{
		gm CreateProvider(WorkspacePanel workspace);
	}

	public interface IPanelFactory
	{
		gp CreatePanel(CollectionItem item);
	}

	public interface IViewFactory
	{
		/// <summary>
		/// The four overloads differ only in how the new view is placed: by a dock state, by an
		/// existing co, by a source item with an alignment and a size ratio, or by a floating
		/// rectangle.
		/// </summary>
		CollectionItem CreateView(DocumentForm owner, DockPosition position, bool animate);

		CollectionItem CreateView(DocumentForm owner, co source, bool animate);

		CollectionItem CreateView(DocumentForm owner, CollectionItem source, hn width, double ratio, bool animate);

		CollectionItem CreateView(DocumentForm owner, Rectangle bounds, bool animate);
	}

	public interface IWrapperFactory
	{
		DraggableItemControl CreateWrapper(CollectionItem item);
	}

	public interface IViewBuilder
	{
		co Build(WorkspacePanel workspace, CollectionItem item);

		co Build(WorkspacePanel workspace, CollectionItem item, Rectangle bounds);
	}

	private sealed partial class DefaultProviderFactory : IProviderFactory
	{
	}

	private sealed partial class DefaultPanelFactory : IPanelFactory
	{
	}

	private sealed partial class DefaultViewFactory : IViewFactory
	{
	}

	private sealed class DefaultWrapperFactory : IWrapperFactory
	{
		public DraggableItemControl CreateWrapper(CollectionItem item)
		{
			return new hm(item);
		}
	}

	private sealed class DefaultViewBuilder : IViewBuilder
	{
		public co Build(WorkspacePanel workspace, CollectionItem item)
		{
			return new co(workspace, item);
		}

		public co Build(WorkspacePanel workspace, CollectionItem item, Rectangle bounds)
		{
			return new co(workspace, item, bounds);
		}
	}

	private WorkspacePanel workspace;

	private IViewFactory viewFactory;

	private IViewBuilder viewBuilder;

	private IPanelFactory panelFactory;

	private IWrapperFactory wrapperFactory;

	private IProviderFactory providerFactory;

	internal FactoryRegistry(WorkspacePanel app)
	{
		workspace = app;
	}

	private WorkspacePanel GetWorkspace()
	{
		return workspace;
	}

	public IViewFactory GetViewFactory()
	{
		// A null field is replaced by a new default here, so the getter never returns null. This
		// covers a field that was never set and one set to null through SetViewFactory.
		if (viewFactory == null)
		{
			viewFactory = new DefaultViewFactory();
		}
		return viewFactory;
	}

	public void SetViewFactory(IViewFactory value)
	{
		// Guarded by djh, the same collection that guards the panel factory. The view builder
		// checks djn, and the wrapper and provider factories check dix.
		if (GetWorkspace().djh().Count > 0)
		{
			throw new InvalidOperationException();
		}
		viewFactory = value;
	}

	public IViewBuilder GetViewBuilder()
	{
		if (viewBuilder == null)
		{
			viewBuilder = new DefaultViewBuilder();
		}
		return viewBuilder;
	}

	public void SetViewBuilder(IViewBuilder value)
	{
		if (GetWorkspace().djn().Count > 0)
		{
			throw new InvalidOperationException();
		}
		viewBuilder = value;
	}

	public IPanelFactory GetPanelFactory()
	{
		if (panelFactory == null)
		{
			panelFactory = new DefaultPanelFactory();
		}
		return panelFactory;
	}

	public void SetPanelFactory(IPanelFactory value)
	{
		if (GetWorkspace().djh().Count > 0)
		{
			throw new InvalidOperationException();
		}
		panelFactory = value;
	}

	public IWrapperFactory GetWrapperFactory()
	{
		if (wrapperFactory == null)
		{
			wrapperFactory = new DefaultWrapperFactory();
		}
		return wrapperFactory;
	}

	public void SetWrapperFactory(IWrapperFactory value)
	{
		if (GetWorkspace().dix().Count > 0)
		{
			throw new InvalidOperationException();
		}
		wrapperFactory = value;
	}

	public IProviderFactory GetProviderFactory()
	{
		if (providerFactory == null)
		{
			providerFactory = new DefaultProviderFactory();
		}
		return providerFactory;
	}

	public void SetProviderFactory(IProviderFactory value)
	{
		if (GetWorkspace().dix().Count > 0)
		{
			throw new InvalidOperationException();
		}
		// Assigning the current factory again changes nothing, so cjy runs only on an actual
		// change. The emptiness check above still runs first and can throw.
		if (providerFactory != value)
		{
			providerFactory = value;
			GetWorkspace().cjy();
		}
	}
}
