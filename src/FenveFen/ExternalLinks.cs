using System.Collections.Generic;

namespace FenveFen
{
    /// <summary>
    /// A UI element that leads out of the app.
    /// </summary>
    public interface IExternalLink
    {
        bool IsStatic { get; }
        void Show(bool param);
    }

    /// <summary>
    /// Registers itself with ExternalLinksManager and removes itself again.
    /// </summary>
    public interface IExternalLinkBuilder
    {
        void CreateLink();
        void DestroyLink();
    }

    /// <summary>
    /// Marks a view that may contain external links.
    /// </summary>
    public interface IExternalLinkView
    {
    }

    /// <summary>
    /// Keeps the external links that are currently shown.
    /// </summary>
    public class ExternalLinksManager
    {
        private static ExternalLinksManager instance;

        public static ExternalLinksManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExternalLinksManager();
                }
                return instance;
            }
        }

        public List<IExternalLink> links = new List<IExternalLink>();

        public void AddLink(IExternalLink link)
        {
            if (!links.Contains(link))
            {
                links.Add(link);
            }
        }

        public void DeleteLink(IExternalLink link)
        {
            links.Remove(link);
        }
    }
}
