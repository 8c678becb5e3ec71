/*
 * Parses one CSV line into a work's name, media type and tropes, and scores how much two works
 * overlap. Similarity is the share of one work's tropes found in the other, averaged both ways.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class MediaInfo {
  private string name;
  private string type;
  private string[] tropes;

  public MediaInfo(string csvLine) {
    // The capture group puts each field into the split result with the separators between them.
    // For "Name,Film,T1" the tokens are "", "Name", ",", "Film", ",", "T1", "", so fields sit at
    // odd indexes.
    string[] tokens = Regex.Split(csvLine, "(?<=^|,)(\"(?:[^\"]|\"\")*\"|[^,]*)");
    // On a short line the method returns early and the fields stay null.
    if(tokens.Length < 3) {
      return;
    }
    name = tokens[1];
    type = tokens[3];
    List<string> tropeList = new List<string>();
    for(int i = 4; i < tokens.Length; i++) {
      string trope = tokens[i].Trim();
      // Trim, the empty test and the "," test drop separator tokens and blank fields, so only
      // trope names remain.
      if(!string.IsNullOrEmpty(trope) && trope != ",") {
        tropeList.Add(trope);
      }
    }
    tropes = tropeList.ToArray();
  }

  public string[] GetTropes() {
    return this.tropes;
  }

  public string GetName() {
    return this.name;
  }

  public string GetMediaType() {
    return this.type;
  }

  public int Size() {
    return this.tropes.Length;
  }

  public float SimilarityValue(MediaInfo other) {
    int count = 0;
    for(int i = 0; i < tropes.Length; i++) {
      if(other.GetTropes().Contains(tropes[i])) {
        count++;
      }
    }
    // This is the share of this work's tropes that the other also has. With no tropes it is 0/0 in
    // float, which gives NaN.
    return (float)count / tropes.Length;
  }

  public string[] GetSimilarTropes(MediaInfo other) {
    List<string> list = new List<string>();
    for(int i = 0; i < tropes.Length; i++) {
      if(other.GetTropes().Contains(tropes[i])) {
        list.Add(tropes[i]);
      }
    }
    return list.ToArray();
  }

  public bool HasTrope(string t) {
    return this.tropes.Contains(t);
  }

  /// <summary>
  /// The average makes the score symmetric. If 2 of this work's 4 tropes are shared and the other
  /// has only those 2, the result is (0.5 + 1) / 2 = 0.75.
  /// </summary>
  public float AverageSimilarityValue(MediaInfo other) {
    float a = SimilarityValue(other);
    float b = other.SimilarityValue(this);
    return (a+b)/2.0f;
  }
}
