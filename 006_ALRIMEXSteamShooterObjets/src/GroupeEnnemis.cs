namespace ALRIMEX.SteamShooter.Objets;

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ALRIMEX.Library.Base;
using ALRIMEX.SteamShooter.Objets.Ennemis;
using System.Xml.Linq;

/// <summary>Description et paramètres d'un groupe d'ennemis</summary>
public abstract class GroupeEnnemis
{
    /// <summary>Positions de départ des ennemis</summary>
    [ContentSerializer]
    public virtual List<Vector2> PositionsDepart { get; set; }

    /// <summary>Délai avant l'arrivée du premier ennemi de ce groupe</summary>
    public TimeSpan DelaiAvantDepart { get; set; }

    /// <summary>Nombre d'ennemis du groupe qui vont apparies</summary>
    public int NombreCycleEnnemis { get; set; }

    /// <summary>Templates des paramètres à appliquer pour chaque générateur de chaque ennemi de ce groupe</summary>
    [ContentSerializer(CollectionItemName = "TemplateMissile", Optional = true)]
    public List<TemplateMissile> TemplatesMissile { get; set; }

    /// <summary>Templates des paramètres à appliquer pour chaque ennemi du groupe (ou structure de ChaosSpawner)</summary>
    [ContentSerializer(CollectionItemName = "TemplateEnnemi", Optional = true)]
    public List<TemplateEnnemi> TemplatesEnnemi { get; set; }

    /// <summary>Templates des paramètres à appliquer pour chaque ennemi du groupe (ou structure de ChaosSpawner)</summary>
    [ContentSerializer(CollectionItemName = "TemplateBoss", Optional = true)]
    public List<TemplateBoss> TemplatesBoss { get; set; }

    /// <summary>Si le prochain ennemi du groupe peut être généré</summary>
    [ContentSerializerIgnore]
    public abstract bool IsNextEnnemiReady { get; }

    public GroupeEnnemis() { }

    public override string ToString()
    {
        // This throws if PositionsDepart is null or empty.
        return $"{this.PositionsDepart[0].ToString()}-{this.NombreCycleEnnemis}-{this.DelaiAvantDepart.TotalMilliseconds}";
    }

    public virtual void Update(GameTime gameTime)
    {
        // The delay only counts down while positive, so it settles at zero or slightly below and
        // then stays put.
        if (this.DelaiAvantDepart.TotalSeconds > 0) this.DelaiAvantDepart -= gameTime.ElapsedGameTime;
    }

    /// <summary>Fonction qui prend une des positions proposées aléatoirement</summary>
    public Vector2 GetPositionDepart(Random random)
    {
        // A null or empty position list gives Vector2.Zero. A single entry is returned without
        // consuming a random draw.
        if (this.PositionsDepart != null && this.PositionsDepart.Count > 0)
        {
            if (this.PositionsDepart.Count == 1) return this.PositionsDepart[0];
            else return this.PositionsDepart[random.Next(0, this.PositionsDepart.Count)];
        }
        else return Vector2.Zero;
    }

    public abstract int GetIndexTemplate();

    public abstract XElement ToXElement(string nomRoot);

    public abstract void EnnemiGenerated(ObjetVolant ennemi);
}

/// <summary>Représente un groupe d'ennemis généré en continu. Les templates d'ennemis sont sélectionnés dans l'ordre indiqué ou aléatoirement</summary>
public class GroupeEnnemisContinu : GroupeEnnemis
{
    protected Random Random { get; set; }

    /// <summary>Nombre d'ennemis maximum présents à la fois sur le champ de bataille</summary>
    [ContentSerializer(Optional = true)]
    public int NombreEnnemisSimultanes { get; set; }

    /// <summary>Si à TRUE les templates d'ennemis sont utilisés dans l'ordre, sinon aléatoirement</summary>
    [ContentSerializer(Optional = true)]
    public bool EnnemisDistincts { get; set; }

    protected int IndexCourant { get; set; }

    protected List<Ennemi> EnnemisCourant { get; set; }

    /// <summary>Si le prochain ennemi du groupe peut être généré</summary>
    [ContentSerializerIgnore]
    public override bool IsNextEnnemiReady
    {
        get
        {
            // A spawn needs all of these: templates exist, the start delay has elapsed, cycles
            // remain, and at least 300 ms have passed since the last spawn.
            if (this.TemplatesEnnemi != null && this.TemplatesEnnemi.Count > 0 && this.DelaiAvantDepart <= TimeSpan.Zero && this.NombreCycleEnnemis > 0 &&
                this.TempsDernierEnnemi > TimeSpan.FromMilliseconds(300))
            {
                // Only living enemies count toward the limit on simultaneous enemies, so dead ones
                // free a slot even before they are pruned.
                if (this.EnnemisCourant != null) return this.EnnemisCourant.Where(e => e.Vie > 0).Count() < this.NombreEnnemisSimultanes;
                else return true;
            }

            return false;
        }
    }

    protected TimeSpan TempsDernierEnnemi { get; set; }

    public GroupeEnnemisContinu()
    {
        this.EnnemisCourant = new List<Ennemi>();
        this.NombreEnnemisSimultanes = 1;
        this.TempsDernierEnnemi = TimeSpan.Zero;
        this.EnnemisDistincts = false;
    }

    public override string ToString()
    {
        return $"{this.PositionsDepart[0].ToString()}-{this.NombreCycleEnnemis}-{this.DelaiAvantDepart.TotalMilliseconds}";
    }

    public override XElement ToXElement(string nomRoot)
    {
        XElement root = new XElement(nomRoot);

        // Positions
        string str = "";
        if (this.PositionsDepart != null && this.PositionsDepart.Count > 0)
        {
            foreach (Vector2 position in this.PositionsDepart)
            {
                // Positions are written as space-separated "X Y" pairs, with a separator only
                // between pairs. For example, (10,20) and (30,40) give "10 20 30 40".
                str += $"{(string.IsNullOrEmpty(str) ? "" : " ")}{position.X} {position.Y}";
            }
        }
        root.Add(new XElement("PositionsDepart", str));

        root.Add(new XElement("DelaiAvantDepart", Tools.SoapTimeSpan(this.DelaiAvantDepart)));
        root.Add(new XElement("NombreCycleEnnemis", this.NombreCycleEnnemis));
        // The Type attribute names the concrete class, so the XML can be read back as a
        // GroupeEnnemisContinu.
        root.Add(new XAttribute("Type", "ALRIMEX.SteamShooter.Objets.GroupeEnnemisContinu"));
        // Templates des paramètres à appliquer pour chaque ennemi du groupe (ou structures de ChaosSpawner))
        if (this.TemplatesEnnemi != null && this.TemplatesEnnemi.Count > 0)
        {
            XElement templates = new XElement("TemplatesEnnemi");
            foreach (TemplateEnnemi template in this.TemplatesEnnemi)
            {
                templates.Add(template.ToXElement("TemplateEnnemi"));
            }
            root.Add(templates);
        }

        // NombreEnnemisSimultanes and EnnemisDistincts are written only when they differ from the
        // constructor defaults (1 and false), because both are optional on load.
        if (this.NombreEnnemisSimultanes > 1) root.Add(new XElement("NombreEnnemisSimultanes", this.NombreEnnemisSimultanes));
        if (this.EnnemisDistincts) root.Add(new XElement("EnnemisDistincts", "true"));

        return root;
    }

    public override void Update(GameTime gameTime)
    {
        // The timer stops growing at 2000 seconds so it stays bounded during long waits. Any value
        // past 300 ms already allows a spawn.
        if (this.TempsDernierEnnemi < TimeSpan.FromSeconds(2000)) this.TempsDernierEnnemi += gameTime.ElapsedGameTime;
        base.Update(gameTime);
    }

    public override void EnnemiGenerated(ObjetVolant ennemi)
    {
        // The cast assumes every generated object is an Ennemi, and it throws otherwise.
        this.EnnemisCourant.Add((Ennemi)ennemi);
        this.TempsDernierEnnemi = TimeSpan.Zero;

        // il faut supprimer les ennemis morts de la liste pour ne pas que celle-ci grossissent à l'infini
        for (int iE = 0; iE < this.EnnemisCourant.Count; iE++)
        {
            if (this.EnnemisCourant[iE].Vie <= 0)
            {
                this.EnnemisCourant.RemoveAt(iE);
                iE--;
            }
        }

        // Each generated enemy uses one cycle. At zero, IsNextEnnemiReady stays false.
        this.NombreCycleEnnemis--;
    }

    public override int GetIndexTemplate()
    {
        if (this.Random == null) this.Random = new Random();

        if (this.EnnemisDistincts)
        {
            // In sequential mode the index wraps to 0 once it passes the end, so templates repeat
            // in order: 0, 1, 2, 0, ...
            if (this.IndexCourant >= this.TemplatesEnnemi.Count) this.IndexCourant = 0;
            return this.IndexCourant++;
        }
        // Random mode picks uniformly over all templates. An empty or null list throws here, so
        // callers should check IsNextEnnemiReady first.
        return this.Random.Next(0, this.TemplatesEnnemi.Count);
    }
}
