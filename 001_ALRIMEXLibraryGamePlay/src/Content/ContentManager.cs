using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.Base;

namespace ALRIMEX.Library.GamePlay.Content
{
    /// <summary>
    /// Gestionnaire de contenu géré par le jeu
    /// Un ContentLoader en appelé par le jeu crée automatiquement une ContentLibrary
    /// Un ContentLoader généré par un élément de jeu ne crée pas de ContenLibrary
    /// </summary>
    public class ContentManager
    {
        /// <summary>
        /// Conteneur des ContentLoader générés par le jeu
        /// </summary>
        protected Dictionary<String, ContentLoader> ContentLoaders { get; set; }
        /// <summary>
        /// Conteneur des ContentLibrary générés par le jeu
        /// </summary>
        protected Dictionary<Type, Dictionary<String, IContentLibrary>> Libraries { get; set; }
        /// <summary>
        /// Conteneur des valeurs par défaut de type IContentElement
        /// </summary>
        protected Dictionary<Type, IContentElement> DefaultValues { get; set; }

        /// <summary>
        /// Conteneur de service permettant d'accéder à tous les services enregistrés par le jeu
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }
        /// <summary>
        /// Répertoire racine de l'application
        /// </summary>
        public String RootDirectory { get; set; }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="contentManager">Content Manager</param>
        public ContentManager(Microsoft.Xna.Framework.Content.ContentManager contentManager) : this(contentManager, "Content") { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="contentManager">Content Manager</param>
        /// <param name="rootDirectory">Répertoire racine de l'application</param>
        public ContentManager(Microsoft.Xna.Framework.Content.ContentManager contentManager, String rootDirectory) : this(contentManager.ServiceProvider, rootDirectory) { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="serviceProvider">Conteneur de service permettant d'accéder à tous les services du jeu</param>
        public ContentManager(IServiceProvider serviceProvider) : this(serviceProvider, "Content") { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="serviceProvider">Conteneur de service dans lequel est enregistré le ChargeurContenu</param>
        /// <param name="rootDirectory">Répertoire racine de l'application</param>
        protected string nomDefault = "Default";
        public ContentManager(IServiceProvider serviceProvider, String rootDirectory)
        {
            // Every cache starts empty. Loaders and libraries are created on first use under their
            // name, and default values only through SetDefaultValue.
            this.ContentLoaders = new Dictionary<string, ContentLoader>();
            this.ServiceProvider = serviceProvider;
            this.RootDirectory = rootDirectory;
            this.Libraries = new Dictionary<Type, Dictionary<String, IContentLibrary>>();
            this.DefaultValues = new Dictionary<Type, IContentElement>();
        }
        /// <summary>
        /// Retourne un ContentLoader du jeu
        /// </summary>
        /// <param name="nomLoader">Nom du ContentLoader</param>
        /// <returns>ContentLoader</returns>
        protected ContentLoader GetLoader(String nomLoader)
        {
            // Null or empty names give no loader. Callers of GetContent then treat the request as
            // a search of the libraries already filled, not a disk load.
            ContentLoader contentLoader = null;

            if (!String.IsNullOrEmpty(nomLoader))
            {
                // One loader per name. Repeated requests with the same name share it, so
                // everything it loaded is unloaded together in Unload(nomLoader).
                if (ContentLoaders.ContainsKey(nomLoader))
                    contentLoader = ContentLoaders[nomLoader];
                else
                {
                    // Each new loader gets the current ServiceProvider and RootDirectory. Later
                    // changes to those properties only affect loaders created afterwards.
                    contentLoader = new ContentLoader(ServiceProvider, RootDirectory);
                    ContentLoaders.Add(nomLoader, contentLoader);
                }
            }
            return contentLoader;
        }
        /// <summary>
        /// Retourne un ContentLibrary du jeu
        /// </summary>
        /// <typeparam name="T">Type des ContentElement contenus dans la librairie</typeparam>
        /// <param name="nomLoader">Nom du ContentLoader créateur de la ContentLibrary associée</param>
        /// <returns>ContentLibrary</returns>
        protected ContentLibrary<T> GetLibrary<T>(String nomLoader)
        {
            ContentLibrary<T> contentLibrary = null;
            if (!String.IsNullOrEmpty(nomDefault))
            {
                // Libraries are grouped first by element type, then by loader name. The same
                // loader name can own one library per type, e.g.
                // Libraries[typeof(Texture2D)]["Menu"] and Libraries[typeof(SoundEffect)]["Menu"].
                if (!Libraries.ContainsKey(typeof(T)))
                    Libraries.Add(typeof(T), new Dictionary<string, IContentLibrary>());

                if (Libraries[typeof(T)].ContainsKey(nomLoader))
                    contentLibrary = (ContentLibrary<T>)Libraries[typeof(T)][nomLoader];
                else
                {
                    // A new library takes the default value registered for T at this moment.
                    // Defaults set later do not reach libraries that already exist.
                    contentLibrary = new ContentLibrary<T>();
                    if (DefaultValues.ContainsKey(typeof(T)))
                        contentLibrary.DefaultValue = (ContentElement<T>)DefaultValues[typeof(T)];
                    // Libraries are keyed by loader name, so Unload(nomLoader) can find and
                    // dispose of every library of that loader across all types.
                    Libraries[typeof(T)].Add(nomLoader, contentLibrary);
                }
            }

            return contentLibrary;
        }
        /// <summary>
        /// Retourne un ContentLibrary du jeu
        /// </summary>
        /// <typeparam name="T">Type des ContentElement contenus dans la librairie</typeparam>
        /// <param name="contentLoader">ContentLoader créateur de la ContentLibrary associée</param>
        /// <returns>ContentLibrary</returns>
        protected ContentLibrary<T> GetLibrary<T>(ContentLoader contentLoader)
        {
            // A loader that is null or was not created by GetLoader has no library. GetContent
            // then searches instead of caching, and GetDirectory cannot add to it.
            if (contentLoader != null)
            {
                if (ContentLoaders.Values.Contains(contentLoader))
                {
                    // Looks up the name by reference to the loader. The name is unique per loader,
                    // so First() returns the single matching key.
                    String nomLoader = ContentLoaders.Where(k => k.Value.Equals(contentLoader)).First().Key;
                    return GetLibrary<T>(nomLoader);
                }
            }
            return null;
        }
        /// <summary>
        /// Charge tous les fichiers spécifiés contenus dans le répertoire donné.
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="directory">Nom du répertoire</param>
        /// <param name="patterns">Tableau de modèle de recherche</param>
        /// <returns>Liste d'éléments chargés</returns>
        public List<ContentElement<T>> GetDirectory<T>(String directory, String[] patterns)
        {
            // Without a loader name, the loader registered under nomDefault ("Default") is used,
            // so this overload always reads from disk.
            return GetDirectory<T>(nomDefault, directory, patterns);
        }
        /// <summary>
        /// Charge tous les fichiers spécifiés contenus dans le répertoire donné.
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="nomLoader">Nom du ContentLoader du jeu à utiliser pour charger le contenu</param>
        /// <param name="directory">Nom du répertoire</param>
        /// <param name="patterns">Tableau de modèle de recherche</param>
        /// <returns>Liste d'éléments chargés</returns>
        public List<ContentElement<T>> GetDirectory<T>(String nomLoader, String directory, params String[] patterns)
        {
            return GetDirectory<T>(GetLoader(nomLoader), directory, patterns);
        }
        /// <summary>
        /// Charge tous les fichiers spécifiés contenus dans le répertoire donné.
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="contentLoader">ContentLoader source de la ContentLibrary associée</param>
        /// <param name="directory">Nom du répertoire</param>
        /// <param name="patterns">Tableau de modèle de recherche</param>
        /// <returns>Liste d'éléments chargés</returns>
        public List<ContentElement<T>> GetDirectory<T>(ContentLoader contentLoader, String directory, String[] patterns)
        {
            // A directory can only be read from disk, so a loader is required. There is no cache
            // search here as there is in GetContent.
            if (contentLoader == null)
                throw new Exception("L'objet contentLoader ne peut pas etre null");

            // The directory is always reloaded through the loader, even for names already in the
            // library. The returned elements are then added to the loader's library, when it has one.
            List<ContentElement<T>> contenus = contentLoader.LoadDirectory<T>(directory, this, patterns);

            ContentLibrary<T> contentLibrary = GetLibrary<T>(contentLoader);
            if (contentLibrary != null)
                contentLibrary.Add(contenus);

            return contenus;
        }
        /// <summary>
        /// Charge un fichier donné.
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="content">Nom de l'élément à charger</param>
        /// <returns>Elément charger dans un ContentElement<T></returns>
        public ContentElement<T> GetContent<T>(String content)
        {
            // The null loader means the element must already be in a library of type T. The only
            // other option is the name "Default" with a registered default value.
            return GetContent<T>((ContentLoader)null, content);
        }
        /// <summary>
        /// Charge un fichier donné
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="nomLoader">Nom du ContentLoader du jeu à utiliser pour charger le contenu</param>
        /// <param name="content">Nom de l'élément à charger</param>
        /// <returns>Elément charger dans un ContentElement<T></returns>
        public ContentElement<T> GetContent<T>(String nomLoader, String content)
        {
            return GetContent<T>(GetLoader(nomLoader), content);
        }
        /// <summary>
        /// Charge un fichier donné
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="contentLoader">ContentLoader source de la ContentLibrary associée</param>
        /// <param name="content">Nom de l'élément à charger</param>
        /// <returns>Elément charger dans un ContentElement<T></returns>
        public ContentElement<T> GetContent<T>(ContentLoader contentLoader, String content)
        {
            // Single-name form of the array overload. It returns null when nothing was produced,
            // which for a single name only happens if contents came out empty.
            List<ContentElement<T>> contents = GetContent<T>(contentLoader, new String[] { content });
            return contents != null && contents.Count > 0 ? contents[0] : null;
        }
        /// <summary>
        /// Charge les fichiers donnés
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="contents">Nom de tous les éléments à charger</param>
        /// <returns>Liste d'éléments chargés dans des listes de ContentElement<T></returns>
        public List<ContentElement<T>> GetContent<T>(String[] contents)
        {
            // Cache-only lookup. Names not found in any library of T throw, except "Default".
            return GetContent<T>((ContentLoader)null, contents);
        }
        /// <summary>
        /// Charge les fichiers donnés
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="nomLoader">Nom du ContentLoader du jeu à utiliser pour charger le contenu</param>
        /// <param name="contents">Nom de tous les éléments à charger</param>
        /// <returns>Liste d'éléments chargés dans des listes de ContentElement<T></returns>
        public List<ContentElement<T>> GetContent<T>(String nomLoader, String[] contents)
        {
            return GetContent<T>(GetLoader(nomLoader), contents);
        }
        /// <summary>
        /// Charge les fichiers donnés.
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="loader">ContentLoader source de la ContentLibrary associée</param>
        /// <param name="contents">Noms de tous les éléments à charger</param>
        /// <returns>Liste d'éléments chargés dans des listes de ContentElement<T></returns>
        public List<ContentElement<T>> GetContent<T>(ContentLoader loader, String[] contents)
        {
            // A null or empty name array returns an empty list without touching any loader or
            // library.
            List<ContentElement<T>> contenus = new List<ContentElement<T>>();
            if (contents != null && contents.Count() > 0)
            {
                // Null when the loader is null or was not registered through GetLoader. That
                // selects the search across every library of T below.
                ContentLibrary<T> contentLibrary = GetLibrary<T>(loader);
                bool trouve = false;
                foreach (String unContent in contents)
                {
                    // Reset for every name, so one name found does not mark the following names as
                    // found.
                    trouve = false;
                    //Si on ne fonctionne pas avec le ContentLoader classique
                    if (contentLibrary == null)
                    {
                        //On recherche le conenu dans toute les ContentLibrary de son type 
                        //sachant qu'un ContentLoader généré par un composant peut recréer des elements déjà chargés
                        if (Libraries.ContainsKey(typeof(T)))
                        {
                            // Selects every library of type T that holds this name, whichever
                            // loader filled it.
                            List<IContentLibrary> contentLibraries = Libraries[typeof(T)].Where(l => l.Value.ContainsValue(unContent)).Select(l => l.Value).ToList();
                            if (contentLibraries.Any())
                            {
                                // A name cached by two loaders of the same type is ambiguous
                                // without a loader, so the lookup refuses to pick one.
                                if (contentLibraries.Count > 1)
                                    throw new Exception(String.Format("L'element '{0}' a été trouvé dans plusieurs library", unContent));

                                contenus.Add(((ContentLibrary<T>)contentLibraries.First()).Get(unContent));
                                trouve = true;
                            }
                        }
                    }
                    //Sinon si le contentLoader est dans sa library associée si elle existe
                    else if (contentLibrary.ContainsValue(unContent))
                    {
                        // Cache hit in the loader's own library. The element is reused instead of
                        // reloaded from disk.
                        contenus.Add(contentLibrary.Get(unContent));
                        trouve = true;
                    }

                    //Si l'élément nécessaire n'a pas été trouvé dans les librairies
                    if (!trouve)
                    {
                        if (loader != null)
                        {
                            // Cache miss with a loader: the element is loaded from disk and kept
                            // in the loader's library, so the next request for it hits the cache.
                            ContentElement<T> content = loader.Load<T>(unContent, this);
                            if (contentLibrary != null)
                                contentLibrary.Add(content);
                            contenus.Add(content);
                        }
                        else
                        {
                            // Without a loader, only the reserved name "Default" can be served,
                            // from DefaultValues. Any other missing name throws.
                            if(unContent != "Default")
                                throw new Exception("Un loader doit etre spécifié si l'objet doit etre chargé depuis le disque");

                            // The default for T must have been registered first with
                            // SetDefaultValue<T>, or this throws.
                            if(DefaultValues.ContainsKey(typeof(T)))
                                contenus.Add((ContentElement<T>)DefaultValues[typeof(T)]);
                            else
                                throw new Exception(String.Format("Tentative d'access à la valeur par défaut de type '{0}' alors qu'elle n'a pas été défini", typeof(T).Name));
                        }
                    }
                }
            }

            // The list keeps the order of the requested names, one element per name. Any missing
            // name throws instead of leaving a gap.
            return contenus;
        }
        /// <summary>
        /// Retourne la valeur d'un élément choisi 
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="content">Nom de l'élément à charger</param>
        /// <returns>Valeur de l'élément demandé</returns>
        public T Get<T>(String content)
        {
            // Cache-only lookup, as in GetContent without a loader.
            return Get<T>((ContentLoader)null, content);
        }
        /// <summary>
        /// Retourne la valeur d'un élément choisi 
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="nomLoader">Nom du ContentLoader du jeu à utiliser pour charger le contenu</param>
        /// <param name="content">Nom de l'élément à charger</param>
        /// <returns>Valeur de l'élément demandé <typeparamref name="T"/></returns>
        public T Get<T>(String nomLoader, String content)
        {
            // Dereferences the element directly. A null element from GetContent would raise here
            // rather than return default(T).
            return GetContent<T>(nomLoader, content).Value;
        }
        /// <summary>
        /// Retourne la valeur d'un élément choisi 
        /// </summary>
        /// <typeparam name="T">Type contenu dans la librairie</typeparam>
        /// <param name="loader">ContentLoader source de la ContentLibrary associée</param>
        /// <param name="content">Nom de l'élément à charger</param>
        /// <returns>Valeur de l'élément demandé <typeparamref name="T"/></returns>
        public T Get<T>(ContentLoader loader, String content)
        {
            return GetContent<T>(loader, content).Value;
        }
        /// <summary>
        /// Spécifie quel doit etre le contenu par défaut par type de ContentElement
        /// </summary>
        /// <typeparam name="T">Type de ContentElement</typeparam>
        /// <param name="nomAsset">Nom de l'élément par défaut</param>
        public void SetDefaultValue<T>(String nomAsset)
        {
            // Defaults are loaded by a dedicated loader named "DefaultValues".
            // Unload("DefaultValues") therefore unloads their assets and empties DefaultValues.
            // Setting T again replaces the previous default.
            DefaultValues.AddOrUpdate(typeof(T), GetLoader("DefaultValues").Load<T>(nomAsset, this));
        }
        /// <summary>
        /// Vide les librairies de conenu et dechargent tous les contenus chargés depuis le disque
        /// </summary>
        public void Unload()
        {
            this.Unload(null);
        }
        /// <summary>
        /// Vide les librairies de conenu et dechargent tous les contenus chargés depuis le disque pour un ContentLoader donné
        /// </summary>
        /// <param name="nomLoader">Nom du ContentLoader censé avoir chargé le contenu</param>
        public void Unload(String nomLoader)
        {
            // A null or empty name means a full unload: every loader releases its assets and the
            // loader table is replaced by an empty one.
            if (String.IsNullOrEmpty(nomLoader))
            {
                if (ContentLoaders != null && ContentLoaders.Count > 0)
                {
                    foreach (ContentLoader contentLoader in ContentLoaders.Values)
                    {
                        contentLoader.Unload();
                    }
                }
                ContentLoaders = new Dictionary<string, ContentLoader>();
            }
            else if (ContentLoaders.ContainsKey(nomLoader))
            {
                // Only this loader's assets are released. Its name can be reused afterwards and
                // will create a fresh loader.
                ContentLoaders[nomLoader].Unload();
                ContentLoaders.Remove(nomLoader);
            }

            if (String.IsNullOrEmpty(nomLoader))
            {
                // A full unload also drops the defaults and every library. Any later lookup
                // without a loader then throws until content is loaded again.
                DefaultValues.Clear();
                Libraries.Clear();
            }
            else if (nomLoader.ToUpper() == "DEFAULTVALUES")
                DefaultValues.Clear();
            else
            {
                // Collects the libraries of this loader name, one per type that used it.
                IEnumerable<Dictionary<String, IContentLibrary>> allLibraries = Libraries.Where(l => l.Value.ContainsKey(nomLoader)).Select(l => l.Value);
                if (allLibraries.Any())
                {
                    foreach (Dictionary<String, IContentLibrary> libraries in allLibraries)
                    {
                        // Each library is disposed before it leaves the table, so its elements are
                        // released along with the loader's assets.
                        libraries[nomLoader].Dispose();
                        libraries.Remove(nomLoader);
                    }
                }
            }
        }
    }
}
