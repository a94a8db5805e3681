using System;
using System.Drawing;
using Cvb;

namespace CSBlobExample
{
	/// <summary>
	/// The features of the selected blob for the grid, and their drawing on the display.
	/// </summary>
	public partial class BlobDataForm
	{
		private partial class BlobData
		{
			public BlobData(Blob.BLOB blob, int blobNum)
			{
				double x = 0, y = 0;
				Cvb.Blob.GetCenterEx(blob, blobNum, ref x, ref y);
				center = "{" + string.Format("X={0:0.0#},Y={1:0.0#}", x, y) + "}";
				Cvb.Blob.GetSize(blob, blobNum, ref size);

				double value = 0, area = 0;
				Cvb.Blob.GetPerimeter(blob, blobNum, ref value);
				perimeter = string.Format("{0:0.0#}", value);

				int count = 0;
				Cvb.Blob.GetConvexHull(blob, blobNum, ref count, ref value, ref area);
				convexPerimeter = string.Format("{0:0.0#}", value);
				convexSize = string.Format("{0:0.0#}", area);
				convexPoints = new Point[count];
				for (int i = 0; i < count; i++)
				{
					int px = 0, py = 0;
					Cvb.Blob.GetConvexPoint(blob, blobNum, i, ref px, ref py);
					convexPoints[i] = new Point(px, py);
				}

				Cvb.Blob.GetNumFeretEx(blob, ref count);
				feretDiameterAngle = new string[count];
				for (int i = 0; i < count; i++)
				{
					double angle = 0;
					Cvb.Blob.GetFeret(blob, blobNum, i, ref value, ref angle);
					feretDiameterAngle[i] = string.Format("{0:0.0#} (A={1:0.0#}°)", value, angle);
				}

				momentPoints = new Point[2];
				int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
				Cvb.Blob.GetMinMomentPoints(blob, blobNum, ref x1, ref y1, ref x2, ref y2);
				momentPoints[0] = new Point(x1, y1);
				momentPoints[1] = new Point(x2, y2);

				double min = 0, max = 0, position = 0, axis = 0;
				Cvb.Blob.GetMoments(blob, blobNum, ref min, ref max, ref position, ref axis);
				// The angle comes back in radians and is shown in degrees.
				minMoment = string.Format("{0:0.0#} (A={1:0.0#}°)", min, axis / Math.PI * 180);
				maxMoment = string.Format("{0:0.0#}", max);

				Cvb.Blob.GetNumHoles(blob, blobNum, ref holes);
				Cvb.Blob.GetEuler(blob, blobNum, ref euler);
			}
		}

		/// <summary>
		/// Labels every blob, and draws the selected blob's bounding box and its minimal moment axis.
		/// The box follows the chosen directions: the image axes (Standard), the directions of the
		/// smallest or the largest Feret diameter with the one across it, or both of those (MinMax).
		/// </summary>
		private void DisplayBlobData()
		{
			int overlayID = 0;
			int blobNum = (int)blobNumericUpDown.Value;

			Display.RemoveAllOverlays();
			for (int nBlob = 0; nBlob <= blobNumericUpDown.Maximum; nBlob++)
			{
				int centerX = 0, centerY = 0;
				Cvb.Blob.GetCenter(Blob, nBlob, ref centerX, ref centerY);
				Display.AddLabel(nBlob.ToString(), false, 255, overlayID++, centerX, centerY);
			}

			// Directions of the smallest and the largest Feret diameter.
			int projections = 0;
			double minAngle = 0, maxAngle = 0, minDiameter = double.MaxValue, maxDiameter = 0;
			Cvb.Blob.GetNumFeretEx(Blob, ref projections);
			for (int i = 0; i < projections; i++)
			{
				double diameter = 0, angle = 0;
				Cvb.Blob.GetFeret(Blob, blobNum, i, ref diameter, ref angle);
				if (diameter < minDiameter) { minDiameter = diameter; minAngle = angle; }
				if (diameter > maxDiameter) { maxDiameter = diameter; maxAngle = angle; }
			}

			double angle1 = 0, angle2 = 90;
			if (minRadioButton.Checked)
			{
				angle1 = minAngle;
				angle2 = minAngle + 90;
			}
			else if (maxRadioButton.Checked)
			{
				angle1 = maxAngle;
				angle2 = maxAngle + 90;
			}
			else if (minMaxRadioButton.Checked)
			{
				angle1 = minAngle;
				angle2 = maxAngle;
			}

			// The three corners (P0, P1, P2) define the box; the fourth follows from them.
			Cvb.Image.TArea box = new Cvb.Image.TArea();
			Cvb.SharedPixelList pl = new Cvb.SharedPixelList(Cvb.Image.CreatePixelList(3));
			if (Cvb.Blob.GetBoundingArea(Blob, blobNum, angle1, angle2, ref box))
			{
				Cvb.Image.AddPixel(pl, new double[3] {box.X0, box.Y0, 0});
				Cvb.Image.AddPixel(pl, new double[3] {box.X1, box.Y1, 0});
				Cvb.Image.AddPixel(pl, new double[3] {box.X2, box.Y2, 0});
			}
			Display.AddOverlayObjectNET2("Area", "Bounding Box", false, false, 255, 255, false, overlayID++, pl, 0);

			int xCoord1 = 0, yCoord1 = 0, xCoord2 = 0, yCoord2 = 0;
			Cvb.Blob.GetMinMomentPoints(Blob, blobNum, ref xCoord1, ref yCoord1, ref xCoord2, ref yCoord2);
			pl = new Cvb.SharedPixelList(Cvb.Image.CreatePixelList(3));
			Cvb.Image.AddPixel(pl, new double[3] {xCoord1, yCoord1, 0});
			Cvb.Image.AddPixel(pl, new double[3] {xCoord2, yCoord2, 0});
			Display.AddOverlayObjectNET2("Line", "Minimal Moment of Inertia", false, false, 0x00ff00, 0x00ff00, false, overlayID++, pl, 0);

			Display.Refresh();
		}
	}
}
