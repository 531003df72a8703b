// Stands in for Android (Xamarin.Android's menu types in Android.Views): menus that keep their items, built from the
// app's menu files by MenuInflater; action modes and context menus.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Views
{
    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
    }

    public interface IMenu : IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void RemoveItem(int id);
        void Clear();
    }

    public interface IContextMenu : IMenu
    {
        IContextMenu SetHeaderTitle(string title);
    }

    public interface IContextMenuContextMenuInfo : IJavaObject
    {
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId, string title) { ItemId = itemId; TitleFormatted = title; }

        public int ItemId { get; private set; }
        public int GroupId { get; set; }
        public string TitleFormatted { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
    }

    /// <summary>A menu: its items in order; PerformIdentifierAction picks one as a tap would.</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<IMenuItem> _items = new List<IMenuItem>();

        public Menu(Context context) { Context = context; }

        public Context Context { get; private set; }

        /// <summary>Called with the picked item.</summary>
        public Func<IMenuItem, bool> ItemClicked { get; set; }

        public int Size() { return _items.Count; }
        public IMenuItem GetItem(int index) { return _items[index]; }
        public IMenuItem FindItem(int id) { return _items.FirstOrDefault(i => i.ItemId == id); }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title) { GroupId = groupId };
            // Items stay in the order they were added; the order argument is ignored, while
            // Android sorts menu items by it.
            _items.Add(item);
            return item;
        }

        /// <summary>
        /// Removes every item with the id; Android removes only the first one it finds.
        /// </summary>
        public void RemoveItem(int id) { _items.RemoveAll(i => i.ItemId == id); }
        public void Clear() { _items.Clear(); }

        public bool PerformIdentifierAction(int id, int flags)
        {
            var item = FindItem(id);
            return item != null && item.IsVisible && item.IsEnabled && ItemClicked != null && ItemClicked(item);
        }
    }

    public class ContextMenu : Menu, IContextMenu
    {
        public ContextMenu(Context context) : base(context) { }

        /// <summary>The context menu opened last.</summary>
        public static ContextMenu Current { get; internal set; }

        public string HeaderTitle { get; private set; }

        public IContextMenu SetHeaderTitle(string title) { HeaderTitle = title; return this; }
    }

    /// <summary>Adds the items of a menu file (&lt;item android:id="@+id/..." android:title="..."/&gt;) to a menu.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNamespace = Resources.AndroidNamespace;
        private readonly Context _context;

        public MenuInflater(Context context) { _context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            var resources = _context.Resources;
            var order = 0;
            // Descendants also takes items nested in submenus and adds them to the top menu;
            // Android makes a submenu for them, and reads group, enabled and ordering attributes
            // that are ignored here.
            foreach (var element in resources.GetXml(menuRes).Descendants("item"))
            {
                var item = menu.Add(0, resources.GetIdentifier((string)element.Attribute(AndroidNamespace + "id")), order++,
                    resources.ResolveText((string)element.Attribute(AndroidNamespace + "title")));
                if ((string)element.Attribute(AndroidNamespace + "visible") == "false")
                {
                    item.SetVisible(false);
                }
            }
        }
    }

    /// <summary>A contextual action bar; Finish ends it and tells its callback.</summary>
    public class ActionMode : Java.Lang.Object
    {
        private readonly ICallback _callback;

        internal ActionMode(Context context, ICallback callback)
        {
            _callback = callback;
            Menu = new Menu(context) { ItemClicked = item => _callback.OnActionItemClicked(this, item) };
        }

        public Menu Menu { get; private set; }
        public string Title { get; set; }

        internal ActionMode Start()
        {
            if (!_callback.OnCreateActionMode(this, Menu))
            {
                return null;
            }
            _callback.OnPrepareActionMode(this, Menu);
            return this;
        }

        public void Finish() { _callback.OnDestroyActionMode(this); }
        public void Invalidate() { _callback.OnPrepareActionMode(this, Menu); }

        public interface ICallback : IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }
}
