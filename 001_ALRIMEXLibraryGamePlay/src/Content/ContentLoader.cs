/*
 * Loads game assets through the XNA content pipeline and then prepares what they reference.
 * Load<T> with a ContentManager argument reads an asset and walks its Element2D sub-elements
 * recursively. For each Texture2DSprites or Element2DGraphique it finds, it resolves AssetTexture
 * against the top-level asset name and loads that texture, either through this loader or through
 * the given ContentManager's Get method. LoadDirectory runs the same steps for every matching .xnb
 * file in a folder. The manifest, a list of strings, is read once on first access and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALRIMEX.Library.Graphisme2D;
using ALRIMEX.Library.Graphisme2D.Elements;

namespace ALRIMEX.Library.GamePlay.Content
{
    // Classe de gestion du contenu du jeu.
    public partial class ContentLoader : Microsoft.Xna.Framework.Content.ContentManager
    {
        // ------------------------------------------------------------------------
        // Propriétés
        private List<string> manifest;
        /// <summary>
        /// Retourne le manifest du jeu
        /// </summary>
        public List<string> Manifest
        {
            get
            {
                // The asset named "manifest" under RootDirectory is read only on the first access;
                // later reads return the cached list.
                if (manifest == null)
                    manifest = Load<List<string>>("manifest");
                if (manifest == null)
                    throw new Exception("Impossible de trouver le manifest");
                return manifest;
            }
        }

        // ------------------------------------------------------------------------
        // Méthodes publiques
        // Constructeurs
        /// <summary>
        ///  Permet de créer un nouveau ContentManager pour le ContentManager spécifié.
        /// </summary>
        /// <param name="contentManager"></param>
        public ContentLoader(Microsoft.Xna.Framework.Content.ContentManager contentManager) : this(contentManager, "Content")
        { }
        /// <summary>
        ///  Permet de créer un nouveau ContentManager pour le ContentManager spécifié et le chemdin spécifié.
        /// </summary>
        /// <param name="contentManager"></param>
        /// <param name="rootDirectory"></param>
        public ContentLoader(Microsoft.Xna.Framework.Content.ContentManager contentManager, string rootDirectory) : this(contentManager.ServiceProvider, rootDirectory)
        { }
        /// <summary>
        /// Permet de créer un nouveau ContentManager pour le ServiceProvider spécifié.
        /// </summary>
        /// <param name="serviceProvider"></param>
        public ContentLoader(IServiceProvider serviceProvider) : this(serviceProvider, "Content")
        { }
        /// <summary>
        /// Permet de créer un nouveau ContentManager pour le ServiceProvider spécifié et le chemin spécifié.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <param name="rootDirectory"></param>
        public ContentLoader(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider)
        {
            // Constructors without a path fall back to the folder "Content". The two that take a
            // ContentManager reuse only its ServiceProvider, so this loader keeps its own set of
            // loaded assets.
            RootDirectory = rootDirectory;
        }
        // Charge un élément et en vérifie ses sous-éléments.
        public ContentElement<T> Load<T>(string assetName, ContentManager contentManager)
        {
            // The asset is read by the plain string overload, then GetSubContent fills in the
            // textures and sprites of everything it contains, and only then is it wrapped with its
            // name.
            T content = Load<T>(assetName);
            GetSubContent(assetName, contentManager, content);
            return new ContentElement<T>(assetName, content);
        }

        // Méthodes
        public List<ContentElement<T>> LoadDirectory<T>(string directory, ContentManager contentManager, params string[] pattern)
        {
            List<ContentElement<T>> list = new List<ContentElement<T>>();
            // The directory is written with backslashes, as asset names are; these become the
            // platform separator only for the disk lookup under RootDirectory.
            System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(System.IO.Path.Combine(RootDirectory, directory.Replace('\\', System.IO.Path.DirectorySeparatorChar)));
            List<System.IO.FileInfo> filesInfo = new List<System.IO.FileInfo>();
            // No pattern means every file in the folder. Each given pattern gets ".xnb" appended,
            // so "h*" searches "h*.xnb". A file matched by two patterns is listed, and loaded,
            // twice.
            if (pattern == null || pattern.Length == 0)
            {
                filesInfo.AddRange(info.GetFiles());
            }
            else
            {
                foreach (string pat in pattern)
                {
                    filesInfo.AddRange(info.GetFiles(pat + ".xnb"));
                }
            }
            string path;
            foreach (System.IO.FileInfo fileInfo in filesInfo)
            {
                // The asset name is rebuilt with a backslash and without the extension, e.g.
                // directory Sprites and file hero.xnb give Sprites\hero.
                path = directory + "\\" + fileInfo.Name.Replace(fileInfo.Extension, "");
                list.Add(Load<T>(path, contentManager));
            }
            return list;
        }
        // Avec un chemin relatif dans le asset on retourne le chemin absolue
        protected string GetAbsoluteAssetName(string assetNameBase, string assetName)
        {
            // Only a base with a folder part changes the result. With base Decors\Foret\fond, both
            // ".\arbre" and "arbre" become Decors\Foret\arbre, while "Autres\arbre" is kept as
            // written. With a base that has no backslash, assetName comes back unchanged, ".\"
            // prefix included.
            string assetNameFinal = assetName;
            if (assetNameBase.Contains('\\'))
            {
                if (assetName.StartsWith(".\\"))
                    assetNameFinal = assetNameBase.Substring(0, assetNameBase.LastIndexOf("\\")) + "\\" + assetName.Substring(2);
                else if (!assetName.Contains('\\'))
                    assetNameFinal = assetNameBase.Substring(0, assetNameBase.LastIndexOf("\\")) + "\\" + assetName;
            }
            return assetNameFinal;
        }
        /// <summary>
        /// Charge le contenu spécifique d'un élément puis celui de ses sous-éléments : les composants
        /// d'un Element2D, ou les propriétés Element2D d'un autre objet (les fonds d'un décor).
        /// </summary>
        private void GetSubContent(string assetName, ContentManager contentManager, object content)
        {
            // Null sub-elements, including unset properties read by reflection, end the recursion
            // here.
            if (content == null)
                return;
            LoadSpecificContent(assetName, contentManager, content);
            // An Element2D contributes its Element2D components; any other object contributes the
            // values of its public, non-indexed properties typed Element2D or derived. Each level
            // passes the top-level assetName down, so relative texture paths resolve against the
            // loaded asset, not the sub-element.
            IEnumerable<object> sousElements = content is Element2D element
                ? element.GetComposants<Element2D>().Values
                : content.GetType().GetProperties().Where(p => typeof(Element2D).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0).Select(p => p.GetValue(content));
            foreach (object sousElement in sousElements)
                GetSubContent(assetName, contentManager, sousElement);
        }
        // Chargement du contenu spécifique
        private void LoadSpecificContent(string assetName, ContentManager contentManager, object content)
        {
            Type type = content.GetType();
            // Types match exactly or by inheritance, Texture2DSprites first; any other type gets
            // nothing loaded here.
            if(type == typeof(Texture2DSprites) || type.IsSubclassOf(typeof(Texture2DSprites)))
                LoadSpecificContent(assetName, contentManager, (Texture2DSprites)content);
            else if (type == typeof(Element2DGraphique) || type.IsSubclassOf(typeof(Element2DGraphique)))
                LoadSpecificContent(assetName, contentManager, (Element2DGraphique)content);
        }
        private void LoadSpecificContent(string assetName, ContentManager contentManager, Texture2DSprites content)
        {
            // This is recorded before the texture is loaded; sprites are initialised only when the
            // Sprites dictionary has at least one entry.
            bool isSpriteEmpty = content.Sprites == null || content.Sprites.Count == 0;
            if (content != null && !string.IsNullOrEmpty(content.AssetTexture))
            {
                // AssetTexture is overwritten with its resolved form, so the object keeps the path
                // that was actually loaded.
                content.AssetTexture = GetAbsoluteAssetName(assetName, content.AssetTexture);
                // Without a ContentManager, the texture is loaded and cached by this loader;
                // otherwise the given manager's Get supplies it, with this loader passed along.
                if (contentManager == null)
                {
                    content.Texture = Load<Texture2D>(content.AssetTexture);
                }
                else
                {
                    content.Texture = contentManager.Get<Texture2D>(this, content.AssetTexture);
                }
                if(!isSpriteEmpty)
                {
                    // Sprite size defaults to the whole texture, e.g. 256 by 128, unless
                    // TaileSprite holds a non-zero vector.
                    Vector2 tailleTexture = new Vector2(content.Texture.Width, content.Texture.Height);
                    if (content.TaileSprite != Vector2.Zero)
                        tailleTexture = content.TaileSprite;
                    if (content.Sprites != null)
                    {
                        foreach (KeyValuePair<string, Sprite> pair in content.Sprites)
                        {
                            // Each sprite takes its dictionary key as its Nom before
                            // InitialiseSprites receives them.
                            pair.Value.Nom = pair.Key;
                        }
                        content.InitialiseSprites(tailleTexture, content.Sprites.Values.ToArray());
                    }
                    else
                    {
                        content.InitialiseSprites(tailleTexture, new Sprite[0]);
                    }
                }
                
            }
        }
        private void LoadSpecificContent(string assetName, ContentManager contentManager, Element2DGraphique content)
        {
            if (content != null && !string.IsNullOrEmpty(content.AssetTexture))
            {
                content.AssetTexture = GetAbsoluteAssetName(assetName, content.AssetTexture);
                // The asset is loaded as a Texture2DSprites when the flag is set or the path
                // contains ".t2ds". Otherwise a plain Texture2D is wrapped in a new
                // Texture2DSprites, so Texture is a Texture2DSprites either way.
                if (content.AssetIsTexture2DSprites || content.AssetTexture.Contains(".t2ds"))
                {
                    if (contentManager == null)
                    {
                        content.Texture = Load<Texture2DSprites>(content.AssetTexture);
                    }
                    else
                    {
                        content.Texture = contentManager.Get<Texture2DSprites>(this, content.AssetTexture);
                    }
                }
                else
                {
                    if (contentManager == null)
                    {
                        content.Texture = new Texture2DSprites(Load<Texture2D>(content.AssetTexture));
                    }
                    else
                    {
                        content.Texture = new Texture2DSprites(contentManager.Get<Texture2D>(this, content.AssetTexture));
                    }
                }
            }
        }
        
    }
}
