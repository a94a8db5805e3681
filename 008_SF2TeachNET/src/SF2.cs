/*
 * Wraps one shape-finder model: it keeps a source image, the teaching parameters, the learned SF
 * handle and several model images derived from it. LearnSF2Model builds the SF from m_Img and the
 * parameters, then reads back the features and the actual training window before rebuilding the
 * model, edge and don't-care images. LoadSF2 restores a model from file without any source image.
 * SF2Search runs the model over a rectangle and turns each hit into a SearchResult. Serialize and
 * DeSerialize write and read the image and parameters in one fixed order, and DeSerialize relearns
 * the model afterwards. Native objects are shared when taken over and released on replacement and
 * in Dispose.
 */
using System;
using System.Collections;
using System.Drawing;
using static System.Math;
using Microsoft.VisualBasic.CompilerServices;

using Cvb;
using static Cvb.Image;
using static Cvb.ShapeFinder;
using static Cvb.Utilities;

namespace SF2TeachNET
{
	public class cSF2 : IDisposable
	{
    /// <summary>
    /// One hit from SF2Search. Only Solution differs between the hits of one call; name, timing,
    /// feature list and angle are copied from the model for every hit.
    /// </summary>
    public struct SearchResult
    {
      public string ModelName;
      public double SearchTime;
      public SF2.TSFSolution Solution;
      public PIXELLIST FineFeatures;
      public double InitialAngle;
    }

    /// <summary>
    /// Passed to CreateSF2Ex as the scale of the taught pattern.
    /// </summary>
    public const double INITIAL_SCALE = 1.0;
    
    /// <summary>
    /// Source image that models are taught from. The Image setter shares it, and Dispose or the
    /// next assignment releases it.
    /// </summary>
    private IMG m_Img = null;
    /// <summary>
    /// Derived images that CreateSF2ModelImages rebuilds from the training window. Each one is
    /// released before it is recreated, and again in Dispose.
    /// </summary>
    private IMG m_ImgModel = null;
    private IMG m_ImgModelCoarse= null;
    private IMG m_ImgModelEdged = null;
    private IMG m_ImgModelCoarseEdged = null;
    private IMG m_ImgModelDontCare = null;
    private IMG m_ImgModelEdgedDontCare = null;
    private string m_ModelName;

    /// <summary>
    /// Model handle. It stays null until LearnSF2Model or LoadSF2 succeeds, and searching or
    /// storing returns false while it is null.
    /// </summary>
    private SF m_SF = null;
    private SF2.TSearchAllParams m_SearchAllParams = new SF2.TSearchAllParams();
    private SF2.TSymmetryParams m_Symmetries;
    private PIXELLIST m_DontCareList = null;
    private PIXELLIST m_FineFeatures = null;
    private PIXELLIST m_CoarseFeatures = null;
    /// <summary>
    /// Number of coarse layers reported by GetSF2Features. CreateSF2ModelImages applies
    /// PyramidFilter this many times to build the coarse model image.
    /// </summary>
    private int m_CoarseScale;
    private double m_InitialAngle;
    private double m_BoosterMinQuality;
    private int m_FeatureCount;
    private int m_Threshold;
    private int m_MaxCoarseLayer;
    /// <summary>
    /// Anchor point of the model in the source image. The feature window edges are offsets from it,
    /// as FeatureWindowToArea shows by adding them.
    /// </summary>
    private int m_PosX;
    private int m_PosY;
    /// <summary>
    /// Feature window edges (left, top, right, bottom) as offsets from the anchor. A successful
    /// learn or load overwrites them with the training window the model actually uses.
    /// </summary>
    private int m_FWL;
    private int m_FWT;
    private int m_FWR;
    private int m_FWB;
    /// <summary>
    /// Stopwatch created in the constructor, set to milliseconds and used to time SF2Search.
    /// </summary>
    private TIMEWATCH m_tw;
    private string m_Comment;
  
    public IMG Image
    {
      get
      {
        return m_Img;
      }
      // The old image is released only if it is a valid image, and the new one is shared so this
      // object holds its own reference. LoadSF2 assigns ToCvbIMG(0) here to clear the image.
      set
      {
        if ( IsImage(ToCvbOBJ(m_Img)) )
        {
          ReleaseObj(m_Img);          
        }
        
        m_Img = value;

        ShareImage(m_Img);
      }
    }
    
    public IMG ModelImage
    {
      get {  return m_ImgModel;  }
    }
    
    public IMG ModelImageCoarse
    {
      get {  return m_ImgModelCoarse;  }
    }
    
    public IMG ModelImageEdged
    {
      get {  return m_ImgModelEdged;  }
    }

    public IMG ModelImageCoarseEdged
    {
      get {  return m_ImgModelCoarseEdged;  }
    }
    
    public IMG ModelImageDontCare
    {
      get {  return m_ImgModelDontCare;  }
    }
    
    public IMG ModelImageEdgedDontCare
    {
      get {  return m_ImgModelEdgedDontCare;  }
    }
    
    public SF SF
    {
      get { return m_SF; }
    }

    public SF2.TSearchAllParams spSearchAllParams
    {
      get {return m_SearchAllParams;}
      // The value is pushed into the existing model at once. If there is no model yet, it is only
      // stored.
      set
      {
        m_SearchAllParams = value;
        if (m_SF!=null)
        {
          SF2.SetSF2SearchAllPars (m_SF, m_SearchAllParams);
        }
      }
    }
    
    public double spBoosterMinQuality
    {
      get {return m_BoosterMinQuality;}
      // Clamps to [0, 1]: 1.3 becomes 1.0 and -0.2 becomes 0.0. SF2Search compares hit quality Z
      // against this value.
      set 
      {
        m_BoosterMinQuality = Min(value , 1.0);
        m_BoosterMinQuality = Max(m_BoosterMinQuality, 0.0);
      }
    }
    
    public SF2.TSymmetryParams lpSymmetries
    {
      get {return m_Symmetries;}
      set {m_Symmetries = value;}
    }
    
    public PIXELLIST lpDontCareList
    {
      get {return m_DontCareList;}
      // The previous list is released only when a new non-null list replaces it. The new list is
      // then shared before it is kept.
      set 
      {
        if (value!=null && m_DontCareList!=null)
        {
          ReleaseObj(m_DontCareList);
        }
        m_DontCareList = value;        
        ShareObject((OBJ)m_DontCareList);
      }
    }
    
    public int lpFeatureCount
    {
      get {return m_FeatureCount;}
      set {m_FeatureCount = value;}
    }
    
    public int lpThreshold
    {
      get {return m_Threshold;}
      set {m_Threshold = value;}
    }    

    public int lpMaxCoarseLayer
    {
      get {return m_MaxCoarseLayer;}
      set {m_MaxCoarseLayer = value;}
    }
    
    public int lpPosX
    {
      get {return m_PosX;}
      set {m_PosX = value;}
    }
    
    public int lpPosY
    {
      get {return m_PosY;}
      set {m_PosY = value;}
    }    

    public int lpFWL
    {
      get {return m_FWL;}
      set {m_FWL = value;}
    }

    public int lpFWT
    {
      get {return m_FWT;}
      set {m_FWT = value;}
    }    
    
    public int lpFWR
    {
      get {return m_FWR;}
      set {m_FWR = value;}
    }
    
    public int lpFWB
    {
      get {return m_FWB;}
      set {m_FWB = value;}
    }    

    public double lpInitialAngle
    {
      get {return m_InitialAngle;}
      set {m_InitialAngle = value;}
    }
    
    public string lpModelName
    {
      get {return m_ModelName;}
      set {m_ModelName = value;}
    }
    
    public string pComment
    {
      get {return m_Comment;}
      set {m_Comment = value;}
    }
    
    public PIXELLIST pFineFeatures
    {
      get {return m_FineFeatures;}
    }
    
    public PIXELLIST pCoarseFeatures
    {
      get {return m_CoarseFeatures;}
    }
    
    public int pCoarseScale
    {
      get {return m_CoarseScale;}
    }
		

    public cSF2()
    {
      // Defaults: rotation from -180 to 180, scale fixed at 1, unsigned contrast, 100 features,
      // threshold 20, up to 5 coarse layers and a best quality floor of 0.6.
      m_SearchAllParams = SF2.TSearchAllParams.Default;      
            
      m_BoosterMinQuality = 0.6;
      
      m_Symmetries.A0 = -180;
      m_Symmetries.A1 =  180;
      m_Symmetries.R0 =  1;
      m_Symmetries.R1 =  1;
      m_Symmetries.ContrastMode = SF2.TContrastMode.UNSIGNED;
      m_FeatureCount = 100;
      m_Threshold = 20;
      m_MaxCoarseLayer = 5;
      m_InitialAngle = 0;
      m_ModelName= "NewModel";
    
      TWCreate(out m_tw);
      TWSetUnit(m_tw, TTWUNIT.tw_ms);
    }
    
    #region IDisposable Members

    public bool Disposed
    {
      get {return m_Disposed;}
    }
    bool m_Disposed = false;

    /// <summary>
    /// Dispose this object.
    /// </summary>
    public void Dispose() 
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose this object. 
    /// </summary>
    public void Dispose (bool disposing) 
    {
      // Repeated calls return here, so each native object is released at most once through this
      // method.
      if (Disposed) return;
      m_Disposed = true;

      ReleaseObj(m_Img);
      ReleaseObj(m_ImgModel);      
      ReleaseObj(m_ImgModelCoarse);      
      ReleaseObj(m_ImgModelEdged);      
      ReleaseObj(m_ImgModelCoarseEdged);      
      ReleaseObj(m_ImgModelDontCare);
      ReleaseObj(m_ImgModelEdgedDontCare);
      ReleaseObj(m_DontCareList);
      ReleaseObj(m_FineFeatures);
      ReleaseObj(m_CoarseFeatures);
      ReleaseSF(ref m_SF);
      return;
    }
    #endregion


    /// <summary>
    /// Needs a valid m_Img. If CreateSF2Ex fails, the previous model and all derived data stay
    /// untouched and the method returns false.
    /// </summary>
    public bool LearnSF2Model()
    {

      if (! IsImage(ToCvbOBJ(m_Img)) ) return false;

      SF Temp = SF2.CreateSF2Ex(m_Img, 0, 
                                m_PosX,  m_PosY,
                                m_InitialAngle, INITIAL_SCALE,
                                m_FWL, m_FWT, m_FWR, m_FWB, 
                                m_Threshold, m_FeatureCount, m_MaxCoarseLayer,
                                m_Symmetries, m_DontCareList);              
      if (Temp!=null)
      {
        // The old model is released only after the new one exists, so a failed learn never leaves
        // m_SF empty.
        if (m_SF!=null) ReleaseSF(ref m_SF);
        m_SF = Temp;
        
        if (!string.IsNullOrEmpty(m_Comment)) SF2.SetSFComment(m_SF, m_Comment);
        
        ReleaseObj(m_FineFeatures);
        ReleaseObj(m_CoarseFeatures);
        // Refreshes the fine and coarse feature lists and m_CoarseScale. The pyramid loop in
        // CreateSF2ModelImages depends on m_CoarseScale.
        SF2.GetSF2Features (m_SF, ref m_FineFeatures, ref m_CoarseFeatures, ref m_CoarseScale);
       
        //Get real Search Window
        SF2.GetSF2TrainingWindow(m_SF,ref m_FWL, ref m_FWT, ref m_FWR, ref m_FWB);
        
        // Must come after the training window read above, because the model images are cut from
        // the updated m_FWL..m_FWB.
        CreateSF2ModelImages();
        return true;
      }
      return false;
    }
        
    
    /// <summary>
    /// This function used the current Featurewindow upper-left corner to calculate the
    /// search area coordinates
    /// </summary>
    public void FeatureWindowToArea(ref TArea Area)
    {
      // Builds a TArea from origin P0, lower-left P1 and upper-right P2. Example: anchor (100,50)
      // with window -20,-10,20,10 gives P0 (80,40), P1 (80,60) and P2 (120,40).
      Area.X0 = m_FWL+m_PosX;
      Area.Y0 = m_FWT+m_PosY;
      Area.X1 = Area.X0;
      Area.Y1 = m_FWB+m_PosY; //exclusive
      Area.X2 = m_FWR+m_PosX; //exclusive
      Area.Y2 = Area.Y0;
    }
    
    /// <summary>
    /// Releases every derived image and resets it to a null handle, then follows one of two paths.
    /// With a source image it builds all six images. With only a model, as after LoadSF2, it builds
    /// just a blank m_ImgModel. It returns false when neither exists.
    /// </summary>
    private bool CreateSF2ModelImages()
    {
      //always recreate model image from m_Img, based on the real training window
      //last calculated by SF2.CreateSF2Ex() 

      //release images   
      if (IsImage(m_ImgModel))
      {
        ReleaseObj(m_ImgModel);
        m_ImgModel = ToCvbIMG(0);
      }

      if (IsImage(m_ImgModelCoarse))
      {
        ReleaseObj(m_ImgModelCoarse);
        m_ImgModelCoarse = ToCvbIMG(0);
      }

      if (IsImage(m_ImgModelEdged))
      {
        ReleaseObj(m_ImgModelEdged);
        m_ImgModelEdged = ToCvbIMG(0);        
      }
      
      if (IsImage(m_ImgModelCoarseEdged))
      {
        ReleaseObj(m_ImgModelCoarseEdged);
        m_ImgModelCoarseEdged = ToCvbIMG(0);        
      }

      if (IsImage(m_ImgModelDontCare))
      {
        ReleaseObj(m_ImgModelDontCare);
        m_ImgModelDontCare = ToCvbIMG(0);
      }

      if (IsImage(m_ImgModelEdgedDontCare))
      {
        ReleaseObj(m_ImgModelEdgedDontCare);
        m_ImgModelEdgedDontCare = ToCvbIMG(0);
      }

      //----now create images form scratch, using FW data-----      
      if (IsImage(m_Img))
      {
        // create model image form FW rect. sized subimage
        TArea srcA = new TArea();
        FeatureWindowToArea (ref srcA);
        // Cuts the window out of the source image as the full-resolution model image.
        CreateSubImage(m_Img, srcA, ref m_ImgModel);

        //attach a coordinate system
        TCoordinateMap cm = new TCoordinateMap();
        // Gives the model image a freshly initialised coordinate map instead of leaving it unset.
        InitCoordinateMap(ref cm);
        SetImageCoordinates(m_ImgModel, cm);
        
        // Don't-care copies of the model and edge images; the loop below marks don't-care pixels
        // in them.
        CreateOverlayImage(m_ImgModel, ref m_ImgModelDontCare);
        
        //create edge images
        GetSF2EdgeImage (m_ImgModel, ref m_ImgModelEdged);
        CreateOverlayImage(m_ImgModelEdged, ref m_ImgModelEdgedDontCare);

        //put DC areas into DC image overlays
        int pc;       
        if (IsPixels(ToCvbOBJ(m_DontCareList)))
        {          
          // Holds the coordinates of one list entry, with index 0 as X and index 1 as Y.
          Double[] XYW = new Double[PixelListDimension(m_DontCareList) + 1];
          
          for(pc=0; pc<=PixelListCount(m_DontCareList)-1; pc++)
          {
            ListPixelEx(m_DontCareList,pc,ref XYW);
            
            //im DC Image einzeichnen
            int ps = 0;
            int newValue;
            // Maps a list point into model-image coordinates by subtracting the window's left and
            // top offsets. With FWL = -20, x = -5.4 becomes round(14.6) = 15.
            GetPixel(m_ImgModelDontCare, 0, (int)Math.Round(XYW[0]-m_FWL), (int)Math.Round(XYW[1]-m_FWT), ref ps);
            // OR-ing with 1 sets bit 0 as the don't-care mark and keeps every other bit of the
            // pixel.
            newValue = ps | 0x0001;
            SetPixel(m_ImgModelDontCare, 0, (int)Math.Round(XYW[0]-m_FWL), (int)Math.Round(XYW[1]-m_FWT), ref newValue);

            GetPixel(m_ImgModelEdgedDontCare, 0, (int)Math.Round(XYW[0]-m_FWL), (int)Math.Round(XYW[1]-m_FWT), ref ps);
            newValue = ps | 0x0001;
            SetPixel(m_ImgModelEdgedDontCare, 0, (int)Math.Round(XYW[0]-m_FWL), (int)Math.Round(XYW[1]-m_FWT), ref newValue);
          }
        }
        
        //now create the coarse layers
        IMG Src = null;
        IMG Dst = null;
        
        // Applies PyramidFilter pCoarseScale times. Sharing Src before each pass balances the
        // ReleaseObj(Src) after it, so m_ImgModel keeps its reference on the first pass. On later
        // passes Dst equals Src, so the ReleaseObj(Dst) balances the share and each intermediate
        // layer is freed once the next layer exists.
        Src = m_ImgModel;
        for(pc = 0;pc<=(pCoarseScale-1);pc++)
        {
          ShareImage(Src);
          ReleaseObj(Dst);
          SF2.PyramidFilter(Src, ref Dst);      
          ReleaseObj(Src);
          Src = Dst;
        }
        m_ImgModelCoarse = Src;

        GetSF2EdgeImage(m_ImgModelCoarse, ref m_ImgModelCoarseEdged);
           
        return true;
      }
      else if (m_SF!=null)
      {
        //take the real Featurewindow
        CreateGenericImage(1, checked (m_FWR-m_FWL+1), checked (m_FWB-m_FWT+1), false, out m_ImgModel);
        TArea RoiArea = new TArea();
        MaxImageArea   (m_ImgModel, ref RoiArea);
        // Fills plane 0 of the whole image with 0.
        InitializeImageArea    (m_ImgModel, 0, RoiArea, (double)0);
        return true;
      }
      return false;
    }
    
    private bool GetSF2EdgeImage (IMG imgModel, ref IMG imgModelEdged)
    {
      return SF2.GetSF2EdgeImage (imgModel, 0, ref imgModelEdged);
    }

 
    private bool GetSF2TrainingWindow(ref int FWL, ref int FWT, ref int FWR, ref int FWB)
    {
      // Without a model there is no window to read, so the ref arguments stay unchanged.
      if (m_SF == null) 
        return false;
        
      return SF2.GetSF2TrainingWindow(m_SF, ref FWL, ref FWT, ref FWR, ref FWB);
      
    }
    
    /// <summary>
    /// Appends results to ResultList without clearing it. Because SearchResult is a struct, each
    /// Add stores a separate boxed copy. The method returns true whenever the raw hit list has
    /// entries, even if filtering keeps none of them.
    /// </summary>
    public bool SF2Search(IMG Img, System.Drawing.Rectangle rc ,ref ArrayList ResultList)
    {
      int Cnt, c;
      SearchResult sr = new SearchResult();
      PIXELLIST HitList = null;
      double SearchTime;
      Boolean IsOK;
      // Buffer with the length of one solution. ListPixelEx refills it for each hit.
      double[] SF2Solution = sr.Solution.ToDoubleArray();
      
      if (m_SF == null) return false;

      // Only the search call is timed, and that one time is shared by all hits.
      TWStartStopWatch(m_tw, (short)0);
      {
      try
      {
        // Searches plane 0 of Img. Rectangle.Right and Bottom equal Left+Width and Top+Height.
        SF2.SF2Search(m_SF, Img, 0, rc.Left, rc.Top, rc.Right, rc.Bottom, ref HitList);
      }
      catch(Exception ex)
      {
        // An exception from the search is caught and discarded, and HitList is then read as the
        // search left it.
        ProjectData.SetProjectError(ex);
        ProjectData.ClearProjectError();
      }
      }
      TWReadStopWatch(m_tw, (short)0, out SearchTime);
      
      Cnt = PixelListCount(HitList);

      if (Cnt>0)
        IsOK = true;
      else 
        IsOK = false;
        
      for(c = 0; c<=Cnt-1; c++)
      {
        ListPixelEx(HitList, c, ref SF2Solution);
        
        sr.Solution = SF2.TSFSolution.FromDoubleArray(SF2Solution);
        sr.ModelName = this.m_ModelName;
        sr.SearchTime = SearchTime;
        sr.FineFeatures = pFineFeatures;
        sr.InitialAngle = m_InitialAngle;
        
        //FindDravaTixCards and TeachNET needs some filtering
        if (m_SearchAllParams.Precision != SF2.TPrecision.LOW)
        {
          //filter out all hits with a smaller Z parameter as boostermin
          if (sr.Solution.Z >= m_BoosterMinQuality)
          {
            ResultList.Add(sr);            
          }
        }
        else //low precision -> dont do any hit filtering, just add all results to result list
        {
          ResultList.Add(sr);            
        }   
      }
      // The hit list is released after reading; each result keeps only converted values and the
      // model's feature list reference.
      ReleaseObj(HitList);
      return IsOK;
    }
    
    public bool LoadSF2(string filename)
    {
      SF Temp = null;

      // If loading fails, the current model and settings are kept and the method returns false.
      if (ShapeFinder.LoadSF(ref Temp, filename))
      { 
        if (m_SF!=null) ReleaseSF(ref m_SF);
        m_SF = Temp;
        // Reads the comment, window, symmetries, search parameters and features back from the
        // loaded model, so the properties match the file.
        pComment = SF2.GetSFComment(m_SF);        
        SF2.GetSF2TrainingWindow(m_SF,ref m_FWL, ref m_FWT, ref m_FWR, ref m_FWB);
        SF2.GetSF2Symmetries(m_SF, ref m_Symmetries);
        SF2.GetSF2SearchAllPars(m_SF, ref m_SearchAllParams);
        SF2.GetSF2Features(m_SF, ref m_FineFeatures, ref m_CoarseFeatures, ref m_CoarseScale);
        // Clearing the source image and the don't-care list makes CreateSF2ModelImages take its
        // blank-image path, because a loaded model has no source image.
        Image = ToCvbIMG(0);
        ReleaseObj(m_DontCareList);
        m_DontCareList = null;
        CreateSF2ModelImages();
        return true;
      }
      else
      {
        return false;
      }
    }

    
    public bool StoreSF2(string filename)
    {
      if (m_SF == null)
        return false;
        
     // The current comment is written into the model before storing, so the file carries it.
     // Without a model the method returns false.
     SF2.SetSFComment(m_SF, m_Comment);
      return ShapeFinder.StoreSF(m_SF, filename);
    }   
    
    /// <summary>
    /// Writes nothing unless a valid source image exists. The fields go out in a fixed order that
    /// DeSerialize must read in exactly the same sequence. A Version above 1 adds the max coarse
    /// layer and the comment at the end.
    /// </summary>
    public void Serialize( ref System.IO.Stream     s, 
                           ref System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf, 
                           int Version)
    {
      //image
      if (!(IsImage(ToCvbOBJ(m_Img)))) return;
      cSerializationCVBimage  scvb1 = new cSerializationCVBimage(m_Img, ref s, ref bf);
      
      cSerializationManagedObject s1 = new cSerializationManagedObject(m_ModelName, ref s, ref bf);
      cSerializationSF2SymmetryParams s2 = new cSerializationSF2SymmetryParams(m_Symmetries, ref s, ref bf);
      cSerializationCVBpixelList scvb2 = new cSerializationCVBpixelList(m_DontCareList, ref s, ref bf);
      cSerializationManagedObject s3 = new cSerializationManagedObject(m_InitialAngle, ref s, ref bf);
      cSerializationManagedObject s4 = new cSerializationManagedObject(m_FeatureCount, ref s, ref bf);
      cSerializationManagedObject s5 = new cSerializationManagedObject(m_Threshold, ref s, ref bf);
      cSerializationManagedObject s6 = new cSerializationManagedObject(m_PosX, ref s, ref bf);
      cSerializationManagedObject s7 = new cSerializationManagedObject(m_PosY, ref s, ref bf);
      cSerializationManagedObject s8 = new cSerializationManagedObject(m_FWL, ref s, ref bf);
      cSerializationManagedObject s9 = new cSerializationManagedObject(m_FWT, ref s, ref bf);
      cSerializationManagedObject s10 = new cSerializationManagedObject(m_FWR, ref s, ref bf);
      cSerializationManagedObject s11 = new cSerializationManagedObject(m_FWB, ref s, ref bf);
      cSerializationManagedObject s12 = new cSerializationManagedObject(m_BoosterMinQuality, ref s, ref bf);
      cSerializationSF2SearchAllParams s13 = new cSerializationSF2SearchAllParams(m_SearchAllParams, ref s, ref bf);
      if (Version > 1)
      {                                                                                     
        cSerializationManagedObject s15 = new cSerializationManagedObject(m_MaxCoarseLayer, ref s, ref bf); //after V1
        cSerializationManagedObject s16 = new cSerializationManagedObject(m_Comment, ref s, ref bf); //after v1
      }      
    }
  
    public void DeSerialize( ref System.IO.Stream     s, 
                             ref System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf, 
                             int Version)
    {
      // Reads the entries in the order Serialize wrote them. Reordering either method breaks every
      // stream written with the other order.
      cSerializationCVBimage scvb1 = (cSerializationCVBimage)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s1 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationSF2SymmetryParams s2 = (cSerializationSF2SymmetryParams)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationCVBpixelList scvb2 =(cSerializationCVBpixelList)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s3 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s4 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s5 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s6 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s7 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s8 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s9 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s10 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s11 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationManagedObject s12 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
      cSerializationSF2SearchAllParams s13 = (cSerializationSF2SearchAllParams)cSerialization.DeSerialize(ref s ,ref bf);

      if (Version > 1)
      {        
        cSerializationManagedObject s15 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
        m_MaxCoarseLayer = Conversions.ToInteger(s15.ManagedData); //after v1
        cSerializationManagedObject s16 = (cSerializationManagedObject)cSerialization.DeSerialize(ref s ,ref bf);
        m_Comment = Conversions.ToString(s16.ManagedData); //after v1
      }
      else
      {
        // Streams from version 1 carry neither value, so the constructor's layer default and an
        // empty comment are used.
        m_MaxCoarseLayer = 5;
        m_Comment = "";
      }
      
      
      m_Img = scvb1.Image;
      m_ModelName= Conversions.ToString(s1.ManagedData);

      m_Symmetries = s2.SymmetryParams;
      m_DontCareList = scvb2.PixelList;
      m_InitialAngle = Conversions.ToDouble(s3.ManagedData);
      m_FeatureCount = Conversions.ToInteger(s4.ManagedData);
      m_Threshold = Conversions.ToInteger(s5.ManagedData);
      m_PosX = Conversions.ToInteger(s6.ManagedData);
      m_PosY = Conversions.ToInteger(s7.ManagedData);
      m_FWL = Conversions.ToInteger(s8.ManagedData);
      m_FWT = Conversions.ToInteger(s9.ManagedData);
      m_FWR = Conversions.ToInteger(s10.ManagedData);
      m_FWB = Conversions.ToInteger(s11.ManagedData);
      m_BoosterMinQuality = Conversions.ToDouble(s12.ManagedData);
      m_SearchAllParams = s13.SearchAllParams;
      
      //learn the model from the given image content
      if (IsImage(ToCvbOBJ(m_Img))) LearnSF2Model();
    }
  }//class
}//namespace
