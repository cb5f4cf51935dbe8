// Helpers the screens rest on: XMLNode paths, the viewport camera's rect and the story screen's anchors.
using UnityEngine;
using Utage;
using Xunit;

[Collection("engine")]
public class ToolkitTests : EngineTest
{
	[Fact]
	public void XmlPathWalksNodesAndListIndexes()
	{
		var tag = new XMLNode { ["v"] = "blue" };
		var first = new XMLNode { ["name"] = "first" };
		var second = new XMLNode { ["name"] = "second", ["tags"] = new XMLNodeList { tag } };
		var items = new XMLNodeList { first, second };
		var root = new XMLNode { ["items"] = items, ["title"] = "t" };
		Assert.Equal("second", root.GetValue("items>1>name"));
		Assert.Equal("blue", root.GetValue("items>1>tags>0>v"));
		Assert.Same(first, root.GetNode("items>0"));
		Assert.Same(items, root.GetNodeList("items"));
		Assert.Equal("t", root.GetValue("title"));
		Assert.Null(root.GetValue("missing"));
	}

	// The stand-in screen is 640x1136; an orthographic camera of size 5 at the origin shows 113.6 pixels a unit.
	static Transform At(float screenX, float screenY)
	{
		var t = new GameObject("Corner").transform;
		t.position = new Vector3((screenX - 320) / 113.6f, (screenY - 568) / 113.6f, 0);
		return t;
	}

	[Fact]
	public void ViewportCoversAreaBetweenCornersUntilACornerGoes()
	{
		var viewport = new GameObject("Viewport").AddComponent<UIViewport>();
		viewport.sourceCamera = new GameObject("Main").AddComponent<Camera>();
		viewport.topLeft = At(64, 852);
		viewport.bottomRight = At(320, 284);
		viewport.fullSize = 2;
		Host.Frame();
		var camera = viewport.GetComponent<Camera>();
		Assert.Equal(new[] { 0.1f, 0.25f, 0.4f, 0.5f }, new[] { camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height }, (a, b) => System.Math.Abs(a - b) < 1e-4);
		Assert.Equal(1f, camera.orthographicSize, 4);
		viewport.bottomRight = null;
		viewport.topLeft = At(0, 1136);
		Host.Frame();
		Assert.Equal(0.1f, camera.rect.x, 4);
	}

	[Theory]
	[InlineData(AdvAnchor.Side.Top, 2.5f)]
	[InlineData(AdvAnchor.Side.Bottom, 3.5f)]
	[InlineData(AdvAnchor.Side.Center, 3f)]
	public void AnchorMovesTowardItsEdgeByHalfTheCutHeight(AdvAnchor.Side side, float y)
	{
		// Made for 1236 pixels high, the screen shows 1136 at this width: 50 pixels (0.5 unit) go at each edge.
		new GameObject("Camera").AddComponent<CameraManager>().defaultHeight = 1236;
		var anchor = new GameObject("Anchor").AddComponent<AdvAnchor>();
		anchor.side = side;
		anchor.transform.localPosition = new Vector3(0, 3, 0);
		Host.Frame();
		Assert.Equal(y, anchor.transform.localPosition.y, 4);
	}
}
