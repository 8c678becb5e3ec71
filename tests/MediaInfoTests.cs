// The rules that the map rests on: how a CSV line is read and how works are compared.
using Xunit;

public class MediaInfoTests {
  [Fact]
  public void ParsesQuotedFieldsSkipsEmptyOnesAndTrimsTheLineEnd() {
    // A quoted field keeps its quotes and inner comma. The empty field and the trailing \r are
    // dropped.
    MediaInfo work = new MediaInfo("\"Lock, Stock\",Film,Heist,,Ensemble Cast\r");
    Assert.Equal("\"Lock, Stock\"", work.GetName());
    Assert.Equal("Film", work.GetMediaType());
    Assert.Equal(new[] { "Heist", "Ensemble Cast" }, work.GetTropes());
  }

  [Fact]
  public void SimilarityIsTheSharedShareOfEachSideAndTheirAverage() {
    MediaInfo four = new MediaInfo("A,Film,W,X,Y,Z");
    MediaInfo two = new MediaInfo("B,Film,Z,X");
    // 2 of 4 shared gives 0.5, 2 of 2 gives 1, and their average is 0.75.
    Assert.Equal(0.5f, four.SimilarityValue(two));
    Assert.Equal(1f, two.SimilarityValue(four));
    Assert.Equal(0.75f, four.AverageSimilarityValue(two));
    Assert.Equal(new[] { "Z", "X" }, two.GetSimilarTropes(four));
  }
}
