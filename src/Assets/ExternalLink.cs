/*
 * Opens wiki pages for a work or a trope by stripping spaces, hyphens and parentheses from the
 * names and appending them to a page path.
 */
using UnityEngine;

public class ExternalLink {

  public static void LinkWork(string title, string type) {
    string url = "http://tvtropes.org/pmwiki/pmwiki.php";
    // The media type forms the path segment before the title, so "Star Wars (Film)" becomes
    // "StarWarsFilm".
    url += "/" + type.Replace(" ", string.Empty).Replace("-",string.Empty).Replace("(",string.Empty).Replace(")",string.Empty);
    url += "/" + title.Replace(" ", string.Empty).Replace("-",string.Empty).Replace("(",string.Empty).Replace(")",string.Empty);
    Link(url);
  }

  public static void LinkTrope(string trope) {
    string url = "http://tvtropes.org/pmwiki/pmwiki.php/Main/";
    // Tropes always go under the Main section of the wiki.
    url +=  trope.Replace(" ", string.Empty).Replace("-",string.Empty).Replace("(",string.Empty).Replace(")",string.Empty);
    Link(url);
  }

  static void Link(string url) {
    Application.OpenURL(url);
  }
}
