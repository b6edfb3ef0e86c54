/*
 * Runs each mapping entry point once over sample orders and prints the mapped OrderDto fields: the
 * fluent builder on one object and on a list, a DataTable, MapGroup with dictionaries, and plain
 * MapProperties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Normeren.Extensions;
using Normeren.Extensions.Mapping;

// Customer is null so that the string trigger below has a value to replace.
var order = new Order { Id = 7, Customer = null, Total = 12, Address = new Address { City = "Utrecht" } };

// Fluent API: an alias, a type trigger and a flatten of Address into AddressCity.
var dto = order.WithAlias("Number", "Id").WithTypeTrigger(typeof(string), s => s ?? "(none)").Flatten("Address").Map<OrderDto>();
Console.WriteLine($"Map: Number={dto.Number} Customer={dto.Customer} AddressCity={dto.AddressCity}");

var orders = new List<Order> { order, new Order { Id = 8, Customer = "Ann", Total = 30 } };
// The Total trigger doubles each order's total, 12 to 24 and 30 to 60.
foreach (var o in orders.ForGroup().WithPropertyNameTrigger("Total", t => (int)t * 2).Map<OrderDto>())
    Console.WriteLine($"ForGroup: Customer={o.Customer} Total={o.Total}");

var table = new DataTable();
table.Columns.Add("ORDER_ID", typeof(int));
table.Columns.Add("Customer", typeof(string));
table.Rows.Add(9, "Bob");
// The alias fills Number from the ORDER_ID column, which matches no DTO property by name, while
// Customer matches by name.
foreach (var o in table.MapToObjectList<OrderDto>(new Aliases { { "Number", "ORDER_ID" } }))
    Console.WriteLine($"MapToObjectList: Number={o.Number} Customer={o.Customer}");

// The int trigger adds 100 to each mapped int, so order 7 gives Number 107 and Total 112, and the
// excluded Customer stays null.
foreach (var o in orders.MapGroup<OrderDto>(new DataTypeTriggers { { typeof(int), i => (int)i + 100 } }, new Aliases { { "Number", "Id" } }, new Exclusions { "Customer" }))
    Console.WriteLine($"MapGroup: Number={o.Number} Total={o.Total} Customer={o.Customer ?? "(excluded)"}");

var copy = order.MapProperties<OrderDto>(new Dictionary<string, string> { { "Number", "Id" } });
Console.WriteLine($"MapProperties: Number={copy.Number} Total={copy.Total}");

class Address { public string City { get; set; } }

class Order { public int Id { get; set; } public string Customer { get; set; } public int Total { get; set; } public Address Address { get; set; } }

class OrderDto { public int Number { get; set; } public string Customer { get; set; } public int Total { get; set; } public string AddressCity { get; set; } }
