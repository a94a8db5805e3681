// Stand-in for the imaging SDK's object API: the exception for a failed native call without a message.
namespace Stemmer.Cvb
{
  public partial class CvbException
  {
    public static CvbException FromCvbResult(int result) => FromCvbResult(result, "Native call failed");
  }
}
