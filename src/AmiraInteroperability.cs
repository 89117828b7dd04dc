/*
 * Describes a project and its datasets as plain settable classes that XmlSerializer turns into
 * XML, and writes one such project to a file. SaveProjectInfo guards each write twice: a
 * process-wide monitor lets only one call in this process write at a time, and a sibling file
 * named filename plus ".lock" marks a write in progress. While that lock file exists the save is
 * skipped and returns false. Any exception is logged as a warning and also yields false, so
 * callers get only a success flag.
 */
using Maps.LoggingService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Plugin.SEM.AmiraInteroperability
{
  public enum ApplicationId
  {
    Maps,
    ASV
  }

  public class BoxCenter
  {
    public Double CenterX { get; set; }
    public Double CenterY { get; set; }
    public Double CenterZ { get; set; }
  }

  public class BoxSize
  {
    public Double SizeX { get; set; }
    public Double SizeY { get; set; }
    public Double SizeZ { get; set; }
  }

  public enum DatasetStatus
  {
    Created,
    Acquiring,
    Processing,
    Finished
  }

  public class Dataset
  {
    public Int32 Id { get; set; }
    public String Name { get; set; }
    public Boolean Is2d { get; set; }
    public BoxCenter BoxCenter { get; set; }
    public BoxSize BoxSize { get; set; }
    public Double RotationAngle { get; set; }
    public UInt32 Rows { get; set; }
    public UInt32 Columns { get; set; }
    public Double OverlapX { get; set; }
    public Double OverlapY { get; set; }
    public DatasetStatus Status { get; set; }
    public String FinalImages { get; set; }
    public UInt32 NumberOfCuts { get; set; }
    public UInt32 EnergyLevels { get; set; }
    public LiveAcquisition LiveAcquisition { get; set; }
  }

  public class LiveAcquisition
  {
    public String ImagesPath { get; set; }
    public UInt32 TileColumn { get; set; }
    public UInt32 TileRow { get; set; }
    public UInt32 DisplayedEnergyLevel { get; set; }
  }

  public class EMProject
  {
    public String ApplicationName { get; set; }
    public String ApplicationVersion { get; set; }
    public ApplicationId ApplicationId { get; set; }
    public String FileVersion { get; set; }
    public String ProjectName { get; set; }
    public Double ViewerRotation { get; set; }
    public Double ZCutSpacing { get; set; }
    public List<Dataset> Datasets { get; set; }

    public EMProject()
    {
      Datasets = new List<Dataset>();
      // Set on every new instance, so the written XML carries this version unless a caller
      // overwrites it.
      FileVersion = "1.2";
    }
  }

  public static class AmiraInteroperability
  {
    private static readonly object locker = new object();
    /// <summary>
    /// Built once and shared by all calls; the second argument sets the default XML namespace of
    /// the written elements.
    /// </summary>
    static XmlSerializer serializer = new XmlSerializer(typeof(EMProject), "EMProject");

    public static Boolean SaveProjectInfo(String filename, EMProject infoForAmira)
    {
      String LockFileName = filename + ".lock";
      try
      {
        lock (locker)
        {
          // An existing lock file makes this call return false without opening or changing the
          // target file.
          if (!File.Exists(LockFileName))
          {
            try
            {
              // FileShare.None on both streams keeps other openers out during the write, and
              // FileMode.Create truncates an existing target, so old content is replaced rather
              // than appended to.
              using (FileStream fl = new FileStream(LockFileName, FileMode.Create, FileAccess.Write, FileShare.None))
              {
                using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                  using (TextWriter textWriter = new StreamWriter(fs, Encoding.UTF8))
                  {
                    serializer.Serialize(textWriter, infoForAmira);
                  }
                }
              }
            }
            finally
            {
              // Runs only after all three streams are closed, so the file is complete before the
              // lock disappears. It runs when serialization throws too, so a failed save does not
              // block later ones.
              File.Delete(LockFileName);
            }
            return true;
          }
          else
          {
            return false;
          }
        }
      }
      catch (Exception e)
      {
        // Catches failures in opening either file, serializing or deleting the lock file; the
        // exception is not rethrown.
        Log.Warning(typeof(AmiraInteroperability), "Amira xml write error: " + e.Message);
        return false;
      }
    }
  }
}
