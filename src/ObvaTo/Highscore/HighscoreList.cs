/*
 * Keeps a per-level list of name-and-points results and persists it in a binary file named after
 * the level under Application.persistentDataPath. Results are stored in insertion order and sorted
 * only when read through getResults, which addResult also uses to pick the entry to drop.
 * saveResults writes the level name, the count, then each name and points, and loadResults reads
 * them back in that same order.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace ObvaTo.Highscore {

    [Serializable()]
    public class HighScoreList {

        private const int listLength = 5;

        private List<Result> results;
        private String level;

        public HighScoreList(string level) {
            this.results = new List<Result>();
            this.level = level;
        }

        /// <summary>
        /// When the list grows past five, its lowest result is dropped from the stored list.
        /// </summary>
        public void addResult(Result result) {
            results.Add(result);
            // The new result is added before trimming, so it can be the one dropped. On a tie for
            // lowest, the stable sort plus Reverse puts the earliest-added tied entry last, and
            // Remove drops that exact object. So a new 3-point result displaces an older 3-point
            // one.
            if (this.results.Count > listLength) {
                List<Result> results = getResults();
                this.results.Remove(results.Last());
            }
        }

        public List<Result> getResults() {
            // Returns a new list, highest points first, with tied entries in reverse insertion
            // order.
            List<Result> results = (this.results.OrderBy(o => o.getPoints())).ToList<Result>();
            results.Reverse();
            return results;
        }

        public void saveResults() {
            // FileMode.Create overwrites any existing file, and a null level or name is written as
            // an empty string.
            FileStream file = File.Open(Application.persistentDataPath + "/" + this.level + "_scores.dat", FileMode.Create);
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(this.level ?? string.Empty);
            writer.Write(this.results.Count);
            foreach (Result result in this.results) {
                writer.Write(result.getName() ?? string.Empty);
                writer.Write(result.getPoints());
            }
            writer.Close();
        }

        public static HighScoreList loadResults(string level) {
            String path = Application.persistentDataPath + "/" + level + "_scores.dat";
            if (File.Exists(path)) {
                FileStream file = File.Open(path, FileMode.Open);
                BinaryReader reader = new BinaryReader(file);
                try {
                    // The level name stored inside the file, not the argument, becomes the loaded
                    // list's level.
                    HighScoreList result = new HighScoreList(reader.ReadString());
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++) {
                        string name = reader.ReadString();
                        int points = reader.ReadInt32();
                        result.results.Add(new Result(name, points));
                    }
                    return result;
                } catch (IOException) {
                    return new HighScoreList(level);
                } catch (FormatException) {
                    return new HighScoreList(level);
                } finally {
                    reader.Close();
                }
            } else {
                return new HighScoreList(level);
            }
        }
    }

    [Serializable()]
    public class Result {
        private String name;
        private int points;

        public Result(string name, int points) {
            this.name = name;
            this.points = points;
        }

        public String getName() {
            return name;
        }

        public int getPoints() {
            return points;
        }
    }
}
