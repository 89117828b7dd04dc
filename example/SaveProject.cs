#:project ../src/AmiraInteroperability.csproj
// Does the host program's part: builds a project with two datasets and saves it to the path
// given as the first argument, then prints what the save returned.
using Plugin.SEM.AmiraInteroperability;

EMProject project = new EMProject
{
  ApplicationName = "Example host",
  ApplicationVersion = "1.0",
  ApplicationId = Plugin.SEM.AmiraInteroperability.ApplicationId.Maps,
  ProjectName = "Example project",
  ZCutSpacing = 0.05
};
project.Datasets.Add(new Dataset { Id = 1, Name = "Overview", Is2d = true, Status = DatasetStatus.Finished });
project.Datasets.Add(new Dataset
{
  Id = 2,
  Name = "Tile set",
  BoxCenter = new BoxCenter { CenterX = 10, CenterY = 20, CenterZ = 5 },
  BoxSize = new BoxSize { SizeX = 100, SizeY = 80, SizeZ = 2 },
  Rows = 2,
  Columns = 3,
  OverlapX = 0.1,
  OverlapY = 0.1,
  Status = DatasetStatus.Acquiring,
  LiveAcquisition = new LiveAcquisition { ImagesPath = "tiles", TileColumn = 1, TileRow = 0 }
});
Console.WriteLine(AmiraInteroperability.SaveProjectInfo(args[0], project));
