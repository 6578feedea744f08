/*
 * Keeps high-score tables for survival games, which use integer scores, and time-attack games,
 * which use durations. Scores are keyed first by difficulty, then by level number. Each Add method
 * shortens the name, creates any missing table on demand, appends the score, then re-sorts and
 * keeps the best five. GetScores reads back the list for one level and game mode as base Score
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALRIMEX.Library.Base;
using ALRIMEX.Library.GamePlay.Storage;

namespace ALRIMEX.SteamShooter.Objets
{
    [Savable("Scores", true)]
    public class ScoresNiveaux
    {
        public Dictionary<Difficulte, Dictionary<int, List<ScoreInt>>> HiScoresSurvival { get; set; }
        public Dictionary<Difficulte, Dictionary<int, List<ScoreTimeSpan>>> HiScoresTimeAttack { get; set; }

        public ScoresNiveaux()
        {
            HiScoresSurvival = new Dictionary<Difficulte, Dictionary<int, List<ScoreInt>>>();
            HiScoresTimeAttack = new Dictionary<Difficulte, Dictionary<int, List<ScoreTimeSpan>>>();
        }

        /// <summary>
        /// nomJoueur must not be null, because its Length is read before anything else.
        /// </summary>
        public void AddScoreSurvival(int niveau, Difficulte difficulte, string nomJoueur, int valeur)
        {
            // Names longer than 15 characters are cut to their first 15.
            if (nomJoueur.Length > 15)
            {
                nomJoueur = nomJoueur.Substring(0, 15);
            }
            ScoreInt score = new ScoreInt(nomJoueur, valeur);
            // Both dictionary properties have public setters, so each level of the structure is
            // checked and created if it is missing.
            if (HiScoresSurvival == null)
            {
                HiScoresSurvival = new Dictionary<Difficulte, Dictionary<int, List<ScoreInt>>>();
            }
            if (!HiScoresSurvival.ContainsKey(difficulte))
            {
                HiScoresSurvival.Add(difficulte, new Dictionary<int, List<ScoreInt>>());
            }
            if (HiScoresSurvival[difficulte].ContainsKey(niveau))
            {
                HiScoresSurvival[difficulte][niveau].Add(score);
            }
            else
            {
                List<ScoreInt> liste = new List<ScoreInt>();
                liste.Add(score);
                HiScoresSurvival[difficulte].Add(niveau, liste);
            }
            // Keeps the five highest values. For example, if 50, 40, 30, 20 and 10 are stored,
            // adding 35 leaves 50, 40, 35, 30 and 20. The sort is stable, so a new score that ties
            // the fifth place is dropped.
            HiScoresSurvival[difficulte][niveau] = HiScoresSurvival[difficulte][niveau].OrderByDescending(s => s.Valeur).Take(5).ToList();

        }

        /// <summary>
        /// Same flow as AddScoreSurvival, but for durations.
        /// </summary>
        public void AddScoreTimeAttack(int niveau, Difficulte difficulte, string nomJoueur, TimeSpan valeur)
        {
            if (nomJoueur.Length > 15)
            {
                nomJoueur = nomJoueur.Substring(0, 15);
            }
            ScoreTimeSpan score = new ScoreTimeSpan(nomJoueur, valeur);
            if (HiScoresTimeAttack == null)
            {
                HiScoresTimeAttack = new Dictionary<Difficulte, Dictionary<int, List<ScoreTimeSpan>>>();
            }
            if (!HiScoresTimeAttack.ContainsKey(difficulte))
            {
                HiScoresTimeAttack.Add(difficulte, new Dictionary<int, List<ScoreTimeSpan>>());
            }
            if (HiScoresTimeAttack[difficulte].ContainsKey(niveau))
            {
                HiScoresTimeAttack[difficulte][niveau].Add(score);
            }
            else
            {
                List<ScoreTimeSpan> liste = new List<ScoreTimeSpan>();
                liste.Add(score);
                HiScoresTimeAttack[difficulte].Add(niveau, liste);
            }
            // Sorts ascending, so the five shortest times are kept because a shorter time ranks
            // higher.
            HiScoresTimeAttack[difficulte][niveau] = HiScoresTimeAttack[difficulte][niveau].OrderBy(s => s.Valeur).Take(5).ToList();
        }

        /// <summary>
        /// Returns null, not an empty list, when the difficulty or level has no scores or when
        /// TypePartie matches neither case.
        /// </summary>
        public List<Score> GetScores(int niveau, ModeJeux modeJeux)
        {
            List<Score> scores = null;
            switch (modeJeux.TypePartie)
            {
                case TypePartie.Survival:
                    if (HiScoresSurvival != null && HiScoresSurvival.ContainsKey(modeJeux.Difficulte) && HiScoresSurvival[modeJeux.Difficulte].ContainsKey(niveau))
                    {
                        scores = HiScoresSurvival[modeJeux.Difficulte][niveau].ConvertAll<ScoreInt, Score>();
                    }
                    break;
                case TypePartie.TimeAttack:
                    if (HiScoresTimeAttack != null && HiScoresTimeAttack.ContainsKey(modeJeux.Difficulte) && HiScoresTimeAttack[modeJeux.Difficulte].ContainsKey(niveau))
                    {
                        scores = HiScoresTimeAttack[modeJeux.Difficulte][niveau].ConvertAll<ScoreTimeSpan, Score>();
                    }
                    break;
            }

            return scores;
        }
    }
}
