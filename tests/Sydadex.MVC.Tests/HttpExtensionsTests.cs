using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Sydadex.MVC;
using ValmeZo;
using Xunit;

public class HttpExtensionsTests
{
    static DefaultHttpContext Context(string method = "GET", string path = "/api/orders/7", string body = null)
    {
        var c = new DefaultHttpContext();
        c.Request.Method = method;
        c.Request.Scheme = "http";
        c.Request.Host = new HostString("127.0.0.1:5090");
        c.Request.PathBase = "/app";
        c.Request.Path = path;
        c.Request.QueryString = new QueryString("?a=1&b=2&b=3");
        c.Request.Headers["X-One"] = "1";
        c.Request.Headers["X-Many"] = new Microsoft.Extensions.Primitives.StringValues(new[] { "1", "2" });
        if (body != null) c.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(body));
        return c;
    }

    static string Jwt(string payload) =>
        "e30." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";

    [Fact]
    public void RequestHelpersReadTheRequest()
    {
        var c = Context("post");
        Assert.True(c.Request.IsPost());
        Assert.False(c.Request.IsGet());
        Assert.Equal("api/orders/7", c.RequestedPath());
        Assert.Equal(new Uri("http://127.0.0.1:5090/app"), c.RootUri());
        Assert.Equal("1", c.Request.HeadersDictionary()["x-one"]);
        Assert.False(c.Request.HeadersDictionary().ContainsKey("X-Many"));
        Assert.Equal(new[] { "a" }, c.Request.QueryStringDictionary().Keys);
        Assert.Equal("a= 1" + Environment.NewLine + Environment.NewLine + "b= 2,3", c.Request.GetNormalizedQueryStringForLog());

        c.Save("item");
        Assert.Equal("item", c.Get<string>());
        c.Save<string>(null);
        Assert.Null(c.Get<string>());
    }

    [Fact]
    public void AuthorizationHeaderGivesTokensAndUser()
    {
        var c = Context();
        Assert.Null(c.AuthorizationToken());
        Assert.Null(c.Request.AccessToken());

        var valid = Jwt("{\"username\":\"ana\",\"email\":\"ana@example.com\",\"exp\":" + DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() + "}");
        c.Request.Headers["Authorization"] = valid + "|" + Jwt("{\"email\":\"id@example.com\"}");
        Assert.Equal(valid, c.Request.AccessToken());
        Assert.Equal("ana", c.SydadexUserName());
        Assert.Equal("ana@example.com", c.Request.JwtWebTokenEmail());
        Assert.Equal("id@example.com", new ConcatAuthorization(c.Request.AccessToken(), c.Request.IdToken()).Mail);

        c.Request.Headers["Authorization"] = "Bearer " + Jwt("{\"username\":\"old\",\"exp\":1}");
        Assert.Null(c.Request.IdToken());
        Assert.Null(c.Request.WebToken());
    }

    [Fact]
    public void ResponseHelpersCopyStatusHeadersAndBody()
    {
        var c = new DefaultHttpContext();
        c.Response.Body = new MemoryStream();
        var msg = new HttpResponseMessage(HttpStatusCode.Created) { Content = new StringContent("done", Encoding.UTF8, "text/plain") };
        msg.Headers.Location = new Uri("http://127.0.0.1/x");
        msg.Headers.Add("X-SydadexWebException", "1");
        c.Response.WriteMessage(msg);

        Assert.Equal(201, c.Response.StatusCode);
        Assert.Equal("text/plain; charset=utf-8", c.Response.ContentType);
        Assert.Equal(new Uri("http://127.0.0.1/x"), c.Response.Headers.Location());
        Assert.False(c.Response.Headers.IsSydadexWebException());

        var back = c.Response.ToHttpResponseMessage();
        Assert.Equal(HttpStatusCode.Created, back.StatusCode);
        Assert.Equal("done", back.Content.ReadAsStringAsync().Result);
        Assert.Equal("text/plain", back.Content.Headers.ContentType.MediaType);

        back.AddCors().AddCors();
        Assert.Equal(new[] { "*" }, back.Headers.GetValues("Access-Control-Allow-Origin"));
    }

    public class Order { public int Quantity { get; set; } }

    [ApiController, Authorize]
    public class OrdersController
    {
        [Route("api/orders/{id}"), HttpPost]
        public async Task<string> Add(int id, Order order)
        {
            await Task.Delay(10);
            return $"{id}:{order.Quantity}";
        }

        [Route("api/orders"), AllowAnonymous]
        public int Count() => 3;

        [Route("api/orders/{id}/{other}")]
        public void TwoBodies(int id, Order a, Order b) { }
    }

    [Fact]
    public async Task EndpointsTakeRouteValuesAndBody()
    {
        var endpoints = typeof(OrdersController).Assembly.ApiControllerEndpoints();
        var add = endpoints.Single(m => m.Name == "Add");
        Assert.Equal(HttpMethod.Post, add.HttpMethodAtttribute());
        Assert.True(add.NeedsAuthentication());
        Assert.True(endpoints.Single(m => m.Name == "Count").AllowAnonymous());
        Assert.Equal(HttpMethod.Get, endpoints.Single(m => m.Name == "Count").HttpMethodAtttribute());

        var c = Context("POST", "/api/orders/7", "{\"Quantity\":5}");
        var req = c.Request.ToApiRequest(add, new AuthenticatedUser());
        Assert.Equal("7", req.PathDictionary["id"]);
        Assert.Equal("7:5", await add.InvokeAsync(new OrdersController(), req));

        var two = endpoints.Single(m => m.Name == "TwoBodies");
        var req2 = Context("GET", "/api/orders/7/8", "{}").Request.ToApiRequest(two, null);
        Assert.Throws<Sydadex.Sql.SydadexException>(() => two.GetParameters(req2));
        Assert.Null(endpoints.Single(m => m.Name == "Count").GetParameters(req2));
    }
}
