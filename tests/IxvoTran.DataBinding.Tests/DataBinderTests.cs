using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using IxvoTran.DataBinding;
using Xunit;

public class Person
{
	public int Id { get; set; }
	public string Name { get; set; }
	public int Age { get; set; }
	public byte[] Photo { get; set; }
	public int PetId { get; set; }
	public List<Pet> Pets { get; set; } = new List<Pet>();
}

public class Pet
{
	public int Id { get; set; }
	public string Kind { get; set; }
}

public class Card : BindingTarget
{
	public string Title { get; set; }
	public string Years { get; set; }
	public Image Picture { get; set; }
	public PetCard Favourite { get; set; }
	public IList Items { get; } = new List<PetCard>();
	public IList LoadedFrom;

	void BindingTarget.CollectionLoaded(IList items) { }
	void BindingTarget.CollectionLoaded(IList items, IList sourceItems) { LoadedFrom = sourceItems; }
}

public class PetCard
{
	public string Label { get; set; }
}

public class CardFactory : IItemFactory
{
	public object Owner;

	public object AddItem(IList list, object owner)
	{
		Owner = owner;
		Card card = new Card();
		list.Add(card);
		return card;
	}

	public void RemoveItem(IList list, object item) { list.Remove(item); }
}

public class DataBinderTests
{
	static byte[] Png()
	{
		using (Bitmap bitmap = new Bitmap(3, 2))
		using (MemoryStream stream = new MemoryStream())
		{
			bitmap.Save(stream, ImageFormat.Png);
			return stream.ToArray();
		}
	}

	[Fact]
	public void ListOfObjectsBindsToTargetsAndBack()
	{
		List<Person> people = new List<Person>
		{
			new Person { Name = "Ann", Age = 42, Photo = Png() },
			new Person { Name = "Bob", Age = 7, Photo = Png() }
		};
		List<Card> cards = new List<Card>();

		DataBinder binder = new DataBinder(false);
		DataSourceTracker tracker = binder.AddDataSource(new { People = people }, "People");
		tracker.SetTargetType(typeof(Card));
		tracker.TargetItems = cards;
		tracker.AddProperty("Name", "Title");
		tracker.AddProperty("Age", "Years");
		tracker.AddProperty("Photo", "Picture");
		bool completed = false;
		tracker.BindComplete += (s, e) => completed = true;
		binder.LoadSourceData(null);

		Assert.True(completed);
		Assert.Equal(new[] { "Ann", "Bob" }, cards.ConvertAll(c => c.Title));
		Assert.Equal(new[] { "42", "7" }, cards.ConvertAll(c => c.Years));
		Assert.Equal(new Size(3, 2), cards[1].Picture.Size);

		cards[0].Title = "Anna";
		DataBinder back = new DataBinder(false);
		DataSourceTracker backTracker = back.AddDataSource(people, "");
		backTracker.TargetItems = cards;
		backTracker.AddProperty("Name", "Title");
		back.LoadTargetData(false);
		Assert.Equal(new[] { "Anna", "Bob" }, people.ConvertAll(p => p.Name));
	}

	[Fact]
	public void RelationsAndPathsResolveToTheOtherTrackersTargets()
	{
		List<Pet> pets = new List<Pet> { new Pet { Id = 1, Kind = "cat" }, new Pet { Id = 2, Kind = "dog" } };
		List<Person> people = new List<Person> { new Person { Name = "Ann", PetId = 2 } };
		people[0].Pets.Add(pets[1]);
		people[0].Pets.Add(pets[0]);

		DataBinder binder = new DataBinder(false);
		DataSourceTracker main = binder.AddDataSource(people, "");
		CardFactory factory = new CardFactory();
		main.SetTargetFactory(factory);
		List<Card> cards = new List<Card>();
		main.TargetItems = cards;
		// Added in front, so the pets' targets exist before the people are bound.
		DataSourceTracker petTracker = binder.AddDataSource(pets, "", false);
		petTracker.IdField = "Id";
		petTracker.SetTargetType(typeof(PetCard));
		List<PetCard> petCards = new List<PetCard>();
		petTracker.TargetItems = petCards;
		petTracker.AddProperty("Kind", "Label");

		main.AddProperty("Pets", "Items", PropertyType.Collection, petTracker);
		main.AddProperty("PetId", "Favourite", PropertyType.ManyToOne, petTracker);
		main.TargetContext = "0-";
		main.AddProperty("Name", "Label");
		binder.LoadSourceData("report");

		Card card = cards[0];
		Assert.Equal("report", factory.Owner);
		Assert.Same(petCards[1], card.Favourite);
		Assert.Equal(new object[] { petCards[1], petCards[0] }, card.Items);
		Assert.Same(people[0].Pets, card.LoadedFrom);
		// "0-Label" reaches the card's first item, the dog's card, after the collection was filled.
		Assert.Equal(new[] { "cat", "Ann" }, petCards.ConvertAll(p => p.Label));

		DataBinder noType = new DataBinder(false);
		DataSourceTracker untyped = noType.AddDataSource(pets, "");
		untyped.TargetItems = new List<PetCard>();
		Assert.Throws<InvalidOperationException>(() => noType.LoadSourceData(null));
	}

	[Fact]
	public void LoadingTheSourceAgainRebuildsTheTargets()
	{
		List<Person> people = new List<Person> { new Person { Name = "Ann" }, new Person { Name = "Bob" } };
		List<Card> cards = new List<Card>();
		DataBinder binder = new DataBinder(false);
		DataSourceTracker tracker = binder.AddDataSource(people, "");
		tracker.SetTargetType(typeof(Card));
		tracker.TargetItems = cards;
		tracker.AddProperty("Name", "Title");
		binder.LoadSourceData(null);
		people[1].Name = "Bo";
		binder.LoadSourceData(null);

		Assert.Equal(new[] { "Ann", "Bo" }, cards.ConvertAll(c => c.Title));
	}

	[Fact]
	public void SyncedBindingListTakesTheTargetsBack()
	{
		BindingList<Person> people = new BindingList<Person> { new Person { Name = "Ann" } };
		List<Card> cards = new List<Card> { new Card { Title = "Cy" }, new Card { Title = "Di" } };
		DataBinder binder = new DataBinder(true);
		DataSourceTracker tracker = binder.AddDataSource(people, "");
		tracker.SetTargetType(typeof(Card));
		tracker.TargetItems = cards;
		tracker.AddProperty("Name", "Title");
		binder.LoadTargetData(false);

		Assert.Equal(new[] { "Cy", "Di" }, new List<Person>(people).ConvertAll(p => p.Name));
		Assert.Equal(2, cards.Count);
	}
}
