/*
 * Checks SaveProjectInfo against the file it writes and the lock file beside it, named by the
 * target path plus ".lock". Each test gets its own temporary path, and Dispose deletes both files
 * afterwards; File.Delete ignores files that don't exist. Saved output is read back with an
 * XmlSerializer rooted at EMProject.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Plugin.SEM.AmiraInteroperability;
using Xunit;

public class SaveProjectInfoTests : IDisposable
{
  /// <summary>
  /// xUnit builds a new instance for each test, so tests never share this path.
  /// </summary>
  String path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

  public void Dispose()
  {
    File.Delete(path);
    File.Delete(path + ".lock");
  }

  static EMProject TwoDatasets()
  {
    EMProject project = new EMProject { ProjectName = "Cells" };
    project.Datasets.Add(new Dataset { Id = 1, Name = "Overview", Is2d = true });
    project.Datasets.Add(new Dataset
    {
      Id = 2,
      BoxCenter = new BoxCenter { CenterX = 1.5 },
      BoxSize = new BoxSize { SizeZ = 2 },
      LiveAcquisition = new LiveAcquisition { ImagesPath = "tiles", TileRow = 3 }
    });
    return project;
  }

  [Fact]
  public void SavedProjectReadsBackAndTheLockIsGone()
  {
    Assert.True(AmiraInteroperability.SaveProjectInfo(path, TwoDatasets()));

    EMProject read;
    using (FileStream fs = File.OpenRead(path))
    {
      read = (EMProject)new XmlSerializer(typeof(EMProject), "EMProject").Deserialize(fs);
    }
    // TwoDatasets sets no FileVersion, so this value comes from the save itself.
    Assert.Equal("1.2", read.FileVersion);
    Assert.Equal("Cells", read.ProjectName);
    Assert.Equal(2, read.Datasets.Count);
    Assert.True(read.Datasets[0].Is2d);
    Assert.Equal("Overview", read.Datasets[0].Name);
    Assert.Equal(1.5, read.Datasets[1].BoxCenter.CenterX);
    Assert.Equal(2, read.Datasets[1].BoxSize.SizeZ);
    Assert.Equal(3u, read.Datasets[1].LiveAcquisition.TileRow);
    Assert.False(File.Exists(path + ".lock"));
  }

  [Fact]
  public void ExistingLockFileBlocksTheSave()
  {
    File.WriteAllText(path + ".lock", "");

    Assert.False(AmiraInteroperability.SaveProjectInfo(path, TwoDatasets()));
    Assert.False(File.Exists(path));
    Assert.True(File.Exists(path + ".lock"));
  }

  [Fact]
  public void FailedSaveReturnsFalseAndDoesNotBlockTheNext()
  {
    // XML cannot carry the control character U+0001, so writing fails; the second save then shows
    // the failure left no lock behind.
    Assert.False(AmiraInteroperability.SaveProjectInfo(path, new EMProject { ProjectName = "bad\u0001" }));

    Assert.True(AmiraInteroperability.SaveProjectInfo(path, TwoDatasets()));
  }
}
